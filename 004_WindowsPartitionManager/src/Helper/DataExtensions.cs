using System.Collections.ObjectModel;
using System.Linq;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.ViewModels;

namespace WindowsPartitionManager.Helper
{
    public static class DataExtensions
    {
        /// <summary>
        /// Puts the disks as last read in place of the shown ones; when a shown disk or partition
        /// is gone, the main page is shown instead.
        /// </summary>
        public static void RefreshDiskInfoAndPartitionToViewJump(ObservableCollection<DiskInfo> shownDisks)
        {
            var current = App.DiskInfoCollection.Disks;
            bool gone = shownDisks.Any(shown => !current.Any(d => d.Index == shown.Index
                && shown.Partitions.All(p => d.Partitions.Any(q => q.Index == p.Index))));
            if (gone)
            {
                MainWindowVM.Instance.GoHome();
                return;
            }
            for (int i = 0; i < shownDisks.Count; i++)
            {
                shownDisks[i] = current.First(d => d.Index == shownDisks[i].Index);
            }
        }

        /// <summary>
        /// Takes the forced and the plain selection off every partition but the one with this drive
        /// letter (off all of them when there is no letter), or sets them on those partitions; the
        /// callers then mark the chosen partition.
        /// </summary>
        public static void MakeForceSelectedPartition(this string driveLetter, bool isForceSelected, bool isSelected)
        {
            foreach (PartitionInfo partition in App.DiskInfoCollection.Disks.SelectMany(d => d.Partitions).Where(p => string.IsNullOrEmpty(driveLetter) || p.Mount_point != driveLetter))
            {
                partition.IsForceSelected = isForceSelected;
                partition.IsSelected = isSelected;
            }
        }
    }
}
