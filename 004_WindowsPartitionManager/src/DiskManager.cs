using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager
{
    /// <summary>
    /// The disks as last refreshed, shared by the pages and converters.
    /// </summary>
    public static class DiskManager
    {
        public static ObservableCollection<DiskInfo> UpdatedDiskCollection { get; } = new ObservableCollection<DiskInfo>();

        /// <summary>
        /// Every partition of every disk.
        /// </summary>
        public static IEnumerable<PartitionInfo> GetPartitions()
        {
            return UpdatedDiskCollection.SelectMany(e => e.Partitions);
        }
    }
}
