/*
 * Holds details of a single drive as settable properties; RootDirectory has only a getter and no
 * initializer, so it stays null.
 */
using System.IO;

namespace WindowsPartitionManager.Helper
{
    public class CustomDriveInfo
    {
        public string Letter { get; set; }
        public string RootDirectory { get; }
        public DriveType DriveType { get; set; }
        public string VolumeName { get; set; }
        public string DriveFormat { get; set; }
        public ulong AvailableFreeSpace { get; set; }
        public ulong TotalFreeSpace { get; set; }
        public ulong TotalSize { get; set; }
    }
}
