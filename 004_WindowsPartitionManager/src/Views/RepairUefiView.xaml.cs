using System.Windows;
using System.Windows.Controls;
using WindowsPartitionManager.ViewModels;

namespace WindowsPartitionManager.Views
{
    /// <summary>
    /// The UEFI boot repair: the disks to pick, the EFI partition to repair, and the repair's
    /// progress.
    /// </summary>
    public partial class RepairUefiView : UserControl
    {
        public RepairUefiView()
        {
            InitializeComponent();
        }

        private void OnDiskSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (DataContext as PageVMBase)?.ExecuteDiskSelected.Execute(disks.SelectedItem);
        }

        /// <summary>
        /// The view model the view was loaded with: a view made from a template has lost its
        /// DataContext by the time it is unloaded.
        /// </summary>
        private PageVMBase loaded;

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            (loaded = DataContext as PageVMBase)?.ExecutePageLoaded.Execute();
            (DataContext as PageVMBase)?.RaisePropertyChanged(string.Empty);
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            loaded?.ExecutePageUnLoaded.Execute();
        }
    }
}
