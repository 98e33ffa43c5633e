using System.Collections.Generic;
using System.Linq;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Converters
{
    /// <summary>
    /// The cluster sizes NTFS can format a volume with.
    /// </summary>
    public static class NTFSSupport
    {
        public static (Dictionary<long, string> subClusters, int itemSize, FileSystemType fileSystem) GetClusters(Dictionary<long, string> clusters)
        {
            return GetClusters(clusters, 0d, FileSystemType.NTFS);
        }

        /// <summary>
        /// From 512 bytes to 2 MB, leaving the volume fewer than 2^32 clusters; itemSize is the
        /// position of the default size, the smallest one from 4 KB up.
        /// </summary>
        public static (Dictionary<long, string> subClusters, int itemSize, FileSystemType fileSystem) GetClusters(Dictionary<long, string> clusters, double partSizeInByte, FileSystemType fsType)
        {
            var subClusters = Select(clusters, partSizeInByte, 0x200, 0x200000, 0d, uint.MaxValue, out var itemSize);
            return (subClusters, itemSize, fsType);
        }

        /// <summary>
        /// The sizes between minimum and maximum, ascending, that give the partition a cluster
        /// count within the limits (no count limit when its size is unknown).
        /// </summary>
        internal static Dictionary<long, string> Select(Dictionary<long, string> clusters, double partSizeInByte, long minimum, long maximum, double minCount, double maxCount, out int defaultIndex)
        {
            var subClusters = clusters
                .Where(e => e.Key >= minimum && e.Key <= maximum)
                .Where(e => partSizeInByte <= 0d || (partSizeInByte / e.Key >= minCount && partSizeInByte / e.Key <= maxCount))
                .OrderBy(e => e.Key)
                .ToDictionary(e => e.Key, e => e.Value);
            defaultIndex = subClusters.Keys.ToList().FindIndex(e => e >= 0x1000);
            return subClusters;
        }
    }
}
