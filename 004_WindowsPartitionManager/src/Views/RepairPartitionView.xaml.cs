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
