using System.Windows;
using System.Windows.Controls;
using WindowsPartitionManager.ViewModels;

namespace WindowsPartitionManager.Views
{
    /// <summary>
    /// The partition-repair menu: its commands and its entries, in a scrolling area the view model
    /// scrolls back to the top.
    /// </summary>
    public partial class PartitionRepairMenuView : UserControl
    {
        public PartitionRepairMenuView()
        {
            InitializeComponent();
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (DataContext is PartitionRepairMenuVM vm)
            {
                vm.ContentScrollViewer = contentScrollViewer;
            }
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
