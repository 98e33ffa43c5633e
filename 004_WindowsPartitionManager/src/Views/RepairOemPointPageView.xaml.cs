using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.ViewModels;

namespace WindowsPartitionManager.Views
{
    /// <summary>
    /// The OEM partition repair: the recovery partitions of the disks the screen shared, to pick the
    /// one to repair.
    /// </summary>
    public partial class RepairOemPointPageView : UserControl
    {
        public RepairOemPointPageView()
        {
            InitializeComponent();
        }

        private void OnPartitionClick(object sender, RoutedEventArgs e)
        {
            (DataContext as PageVMBase)?.ExecutePartitionSelected.Execute(((FrameworkElement)sender).DataContext);
        }

        /// <summary>
        /// The view model the view was loaded with: a view made from a template has lost its
        /// DataContext by the time it is unloaded.
        /// </summary>
        private PageVMBase loaded;

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            (loaded = DataContext as PageVMBase)?.ExecutePageLoaded.Execute();
            oemPartitions.ItemsSource = (AppData.BaseDataMgr.CanRepairDiskOems as IEnumerable<DiskInfo>)?
                .SelectMany(d => d.Partitions).Where(p => p.Partition_type.HasFlag(PartitionType.Recovery)).ToList();
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            loaded?.ExecutePageUnLoaded.Execute();
        }
    }
}
