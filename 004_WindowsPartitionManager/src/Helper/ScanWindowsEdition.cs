using System.Linq;

namespace WindowsPartitionManager.Helper
{
    public static class ScanWindowsEdition
    {
        /// <summary>
        /// The number of the disk that holds the running Windows XP.
        /// </summary>
        public static int StrDiskNumberXP => App.DiskInfoCollection.Disks.FirstOrDefault(d => d.Is_system_disk)?.Index ?? 0;
    }
}
