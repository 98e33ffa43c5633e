using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Converters
{
    public static class XFATSupport
    {
        /// <summary>
        /// How a cluster list is shifted for the file system: XFAT volumes start at 4 KB, so the
        /// 512-byte, 1 KB and 2 KB entries are skipped; no position is left out (newItemSize past
        /// every list).
        /// </summary>
        public static (int index, int newItemSize) GetClustersOffset(FileSystemType fileSystem)
        {
            return (fileSystem == FileSystemType.XFAT ? 3 : 0, int.MaxValue);
        }
    }
}
