using System.Collections.Generic;

namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// What the next backup saves, as the backup pages hand it over from their settings.
    /// </summary>
    public static class BackupWorkFlow
    {
        /// <summary>
        /// The disks whose partitions the next disk or partition backup saves.
        /// </summary>
        public static List<BackDiskInfo> DiskInfos { get; private set; } = new List<BackDiskInfo>();

        /// <summary>
        /// The next backup saves this disk's listed partitions.
        /// </summary>
        public static void SetDiskPartDiskBackup(BackDiskInfo diskInfo)
        {
            DiskInfos = new List<BackDiskInfo> { diskInfo };
        }
    }
}
