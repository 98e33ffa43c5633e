using System.Collections.Generic;
using System.Linq;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The disks as one read found them.
    /// </summary>
    public class ReadDiskLibProto
    {
        public List<DiskInfo> Disks { get; set; }
    }

    public static class ReadAdviceClient
    {
        /// <summary>
        /// The disk's number when the read found a drive on it from the partition at firstPartition
        /// on, otherwise nothing.
        /// </summary>
        public static List<int> ReadLogicalDriveNumber(int diskIndex, int firstPartition, ReadDiskLibProto read)
        {
            return read.Disks.Where(d => d.Index == diskIndex && d.Partitions.Skip(firstPartition).Any(p => !p.IsHidden))
                .Select(d => d.Index).ToList();
        }
    }
}
