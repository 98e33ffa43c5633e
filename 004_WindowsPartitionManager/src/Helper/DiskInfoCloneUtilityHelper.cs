using System.Collections.ObjectModel;
using System.Linq;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    public static class DiskInfoCloneUtilityHelper
    {
        /// <summary>
        /// A copy of the disk with copies of its partitions, so changes to the copy leave the disk
        /// as it is; null for null.
        /// </summary>
        public static T DiskInfoClone<T>(T disk) where T : DiskInfo
        {
            if (disk == null)
            {
                return null;
            }
            DiskInfo copy = disk.DeepCopy();
            copy.Partitions = new ObservableCollection<PartitionInfo>(disk.Partitions.Select(e => e.DeepCopy()));
            return (T)copy;
        }
    }
}
