using System.Windows;

namespace WindowsPartitionManager.Dialogs.PartitionManageTaskDialogs
{
    /// <summary>
    /// The window of the merge task; its opener sets PartitionManagerMergePartitionVM as DataContext,
    /// which then shows and hides the progress and failure parts.
    /// </summary>
    public partial class PartitionManagerMergePartitionDialog : Window
    {
        public PartitionManagerMergePartitionDialog()
        {
            InitializeComponent();
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is PartitionManagerMergePartitionVM vm)
            {
                vm.ProgressGrid = ProgressGrid;
                vm.FailedItemGrid = FailedItemGrid;
            }
        }
    }
}
