using System;
using System.Management;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Where a drive letter lies on the physical disks.
    /// </summary>
    public static class DriveHelper
    {
        /// <summary>
        /// The letter's partition (Win32_DiskPartition) as (letter, partition index on the disk,
        /// physical disk index); -1 for the indexes when the letter is on no partition.
        /// </summary>
        public static Tuple<string, int, int> GetPhysicalDrive(string letter)
        {
            string drive = letter.TrimEnd('\\', ':') + ":";
            string query = $"ASSOCIATORS OF {{Win32_LogicalDisk.DeviceID='{drive}'}} WHERE AssocClass = Win32_LogicalDiskToPartition";
            using (var searcher = new ManagementObjectSearcher(query))
            {
                foreach (ManagementBaseObject partition in searcher.Get())
                {
                    return Tuple.Create(drive, Convert.ToInt32(partition["Index"]), Convert.ToInt32(partition["DiskIndex"]));
                }
            }
            return Tuple.Create(drive, -1, -1);
        }
    }
}
