using System.Collections.Generic;
using System.Linq;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    public static class DiskTypeHelper
    {
        /// <summary>
        /// DynamicDisk for a disk among the dynamic ones, else the disk's own media type.
        /// </summary>
        public static DiskMediaType CheckDiskMediaType(DiskInfo disk, List<DiskInfo> dynamicDisks)
        {
            return dynamicDisks.Any(d => d.Index == disk.Index) ? DiskMediaType.DynamicDisk : disk.Disk_type;
        }
    }
}
