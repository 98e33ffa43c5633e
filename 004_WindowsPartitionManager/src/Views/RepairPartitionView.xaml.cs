using System.Windows;
using System.Windows.Controls;
using WindowsPartitionManager.ViewModels;

namespace WindowsPartitionManager.Views
{
    /// <summary>
    /// The damaged-partition repair: the disks with the buttons the view model tells apart by name,
    /// and their partitions to pick.
    /// </summary>
    public partial class RepairPartitionView : UserControl
    {
        public RepairPartitionView()
        {
            InitializeComponent();
        }

        private void OnPartitionSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (DataContext as RepairPartitionVM)?.ExecutePartitionSelectionChanged.Execute(e);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            (DataContext as PageVMBase)?.ExecutePageLoaded.Execute();
            (DataContext as PageVMBase)?.RaisePropertyChanged(string.Empty);
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            (DataContext as PageVMBase)?.ExecutePageUnLoaded.Execute();
        }
    }
}
