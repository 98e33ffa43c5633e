using System.Windows;
using System.Windows.Controls;
using System.Management;
using System.Windows.Input;
namespace WindowsPartitionManager.Dialogs.DiskHealthSeriesDialogs
{
    /// <summary>
    /// Interaction logic for DiskPartAnalysDialog.xaml
    /// </summary>
    public partial class DiskPartAnalysDialog : Window
    {
        /// <summary>
        /// Only sets up the controls; neither radio button is checked here, so no mode is chosen by
        /// default.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DiskPartAnalysDialog()
        {
            InitializeComponent();
        }

        private DiskPartAnalysDialogVM ViewModel => DataContext as DiskPartAnalysDialogVM;

        private void OnPathItemsLoaded(object sender, RoutedEventArgs e) => ViewModel?.ExecuteSetFocus.Execute(path_items);

        /// <summary>
        /// The tooltip shows the text the view model has just worked out for the pointer.
        /// </summary>
        private void OnPathItemsMouseMove(object sender, MouseEventArgs e)
        {
            ViewModel?.ExecuteMouseMove.Execute(e);
            ((ToolTip)path_items.FindResource("ToolTipPath")).GetBindingExpression(ContentControl.ContentProperty)?.UpdateTarget();
        }

        private void OnPathItemsMouseLeave(object sender, MouseEventArgs e) => ViewModel?.ExecuteMouseLeave.Execute();

        /// <summary>
        /// Only a choice the user makes counts; the first selection the bindings set does not.
        /// </summary>
        private void OnDiskSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((FrameworkElement)sender).IsLoaded)
            {
                ViewModel?.ExcuteSelectDiskChanged.Execute(sender);
            }
        }

        private void OnPartitionSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((FrameworkElement)sender).IsLoaded)
            {
                ViewModel?.ExcuteSelectPartitionChanged.Execute(sender);
            }
        }
    }
}
