using System.Windows;
using System.Windows.Controls;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.ViewModels;

namespace WindowsPartitionManager.Views
{
    /// <summary>
    /// The lost-partition recovery: the disks to scan, the commands, and the table of the found
    /// volumes that the view model fills and reads.
    /// </summary>
    public partial class FindOrRecoveryPartitionView : UserControl
    {
        public FindOrRecoveryPartitionView()
        {
            InitializeComponent();
        }

        private FindOrRecoveryPartitionVM ViewModel => DataContext as FindOrRecoveryPartitionVM;

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (ViewModel != null)
            {
                ViewModel.DataGridScanResult = scanResult;
            }
        }

        private void OnDiskSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ViewModel?.ExecuteDiskSelected.Execute(disks.SelectedItem);
        }

        private void OnScanResultSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ViewModel != null)
            {
                ViewModel.SelectedVolumeResult = (scanResult.SelectedItem as FrameworkElement)?.DataContext as Volume;
            }
        }

        private void OnScanSelectClick(object sender, RoutedEventArgs e)
        {
            ViewModel?.ExcuteScanSelectChanged.Execute(null);
            ViewModel?.ExecuteCheckChange.Execute(((FrameworkElement)sender).DataContext);
        }

        /// <summary>
        /// The view model the view was loaded with: a view made from a template has lost its
        /// DataContext by the time it is unloaded.
        /// </summary>
        private PageVMBase loaded;

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            (loaded = ViewModel)?.ExecutePageLoaded.Execute();
            ViewModel?.RaisePropertyChanged(string.Empty);
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            loaded?.ExecutePageUnLoaded.Execute();
        }
    }
}
