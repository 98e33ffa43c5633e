using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.ViewModels
{
    public static class MergeDataInfo
    {
        /// <summary>
        /// A copy of the partition that carries the free space before and after it (FrontSize,
        /// BackSize), for a task that may grow or move it; null when the partition is not on the disk.
        /// </summary>
        public static PartitionInfo MergTwoPartData(DiskInfo disk, PartitionInfo partition, PartitionInfo freeBefore, PartitionInfo freeAfter)
        {
            if (disk == null || partition == null || !disk.Partitions.Contains(partition))
            {
                return null;
            }
            PartitionInfo merged = partition.DeepCopy();
            merged.FrontSize = freeBefore?.Total_size ?? 0;
            merged.BackSize = freeAfter?.Total_size ?? 0;
            return merged;
        }
    }
}
