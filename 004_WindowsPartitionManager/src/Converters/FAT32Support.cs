using System.Collections.Generic;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Converters
{
    /// <summary>
    /// The cluster sizes FAT32 can format a volume with.
    /// </summary>
    public static class FAT32Support
    {
        public static (Dictionary<long, string> subClusters, int itemSize, FileSystemType fileSystem) GetClusters(Dictionary<long, string> clusters)
        {
            return GetClusters(clusters, 0d);
        }

        /// <summary>
        /// From 512 bytes to 64 KB, leaving the volume between 65,525 and 268,435,445 clusters.
        /// </summary>
        public static (Dictionary<long, string> subClusters, int itemSize, FileSystemType fileSystem) GetClusters(Dictionary<long, string> clusters, double partSizeInByte)
        {
            var subClusters = NTFSSupport.Select(clusters, partSizeInByte, 0x200, 0x10000, 65525d, 0x0FFFFFF5, out var itemSize);
            return (subClusters, itemSize, FileSystemType.FAT32);
        }
    }
}
