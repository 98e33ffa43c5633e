using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.ViewModels;

namespace WindowsPartitionManager.Views
{
    /// <summary>
    /// The partition manager's task page: the disks and partitions to choose from, the operation
    /// menu and the disk commands. A choice made here goes to the page's view model with the
    /// parameter its command takes.
    /// </summary>
    public partial class PartitionManagerSingleTaskView : UserControl
    {
        /// <summary>
        /// Set while a choice is handed to the view model, so the lists it redraws meanwhile are not
        /// taken for new choices.
        /// </summary>
        private bool handing;

        public PartitionManagerSingleTaskView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The operations of the operation menu.
        /// </summary>
        public static IEnumerable<string> Operations { get; } = new[]
        {
            nameof(PartitionOperationType.CreatePartition),
            nameof(PartitionOperationType.PartEdit),
            nameof(PartitionOperationType.MergeUnallocated),
            nameof(PartitionOperationType.TrimFreeSpace),
            nameof(PartitionOperationType.FormatPartition),
            nameof(PartitionOperationType.PartDelete),
            nameof(PartitionOperationType.PartitionClone),
            nameof(PartitionOperationType.PartitionCloneWithoutCreatePartition),
            nameof(PartitionOperationType.PartInspection),
            nameof(PartitionOperationType.FileRecovery),
            nameof(PartitionOperationType.ChangeDriveLetter),
            nameof(PartitionOperationType.SplitPartition),
            nameof(PartitionOperationType.MergePartition),
            nameof(PartitionOperationType.ShowHidePartition),
            nameof(PartitionOperationType.ExFATToFAT32),
            nameof(PartitionOperationType.BitLocker),
            nameof(PartitionOperationType.PartitionProperties)
        };

        private PartitionManagerSingleTaskVM PageVM => DataContext as PartitionManagerSingleTaskVM;

        /// <summary>
        /// The view model the view was loaded with: a view made from a template has lost its
        /// DataContext by the time it is unloaded.
        /// </summary>
        private PageVMBase loaded;

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            (loaded = PageVM)?.ExecutePageLoaded.Execute();
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            loaded?.ExecutePageUnLoaded.Execute();
        }

        private void OnDiskSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!handing && PageVM != null && disks.SelectedItem is DiskInfo disk && disk != PageVM.CurrentDisk)
            {
                Hand(() =>
                {
                    PageVM.CurrentDisk = disk;
                    PageVM.ExecuteDiskSelected.Execute(disk.Index);
                });
            }
        }

        private void OnPartitionSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!handing && PageVM != null && partitions.SelectedItem is PartitionInfo partition && partition != PageVM.CurrentPartition)
            {
                Hand(() =>
                {
                    PageVM.CurrentPartition = partition;
                    PageVM.ExecutePartitionSelected.Execute(partition.Uuid);
                });
            }
        }

        private void OnOperationClick(object sender, RoutedEventArgs e)
        {
            List<string> operation = new List<string> { (string)((Button)sender).Tag };
            if (PageVM != null && PageVM.ExecutePartitionOperation.CanExecute(operation))
            {
                Hand(() => PageVM.ExecutePartitionOperation.Execute(operation));
            }
        }

        private void Hand(System.Action choice)
        {
            handing = true;
            try
            {
                choice();
            }
            finally
            {
                handing = false;
            }
        }
    }
}
