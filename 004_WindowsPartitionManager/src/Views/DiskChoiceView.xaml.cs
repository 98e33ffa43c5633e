using System.Windows.Controls;
using WindowsPartitionManager.ViewModels;

namespace WindowsPartitionManager.Views
{
    /// <summary>
    /// The page of a screen that works on a chosen disk or partition: a choice made here goes to the
    /// page's view model, whose commands the page view below shows.
    /// </summary>
    public partial class DiskChoiceView : UserControl
    {
        public DiskChoiceView()
        {
            InitializeComponent();
        }

        private void OnDiskSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (DataContext as PageVMBase)?.ExecuteDiskSelected.Execute(disks.SelectedItem);
        }

        private void OnPartitionSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (DataContext as PageVMBase)?.ExecutePartitionSelected.Execute(partitions.SelectedItem);
        }
    }
}
