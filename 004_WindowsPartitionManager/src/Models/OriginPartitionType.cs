namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Where a partition entry came from; numeric on the wire (origin_partition_type).
    /// </summary>
    public enum OriginPartitionType
    {
        NONE,
        Unallocated,
        Allocatable,
        PrimarySpace,
        ExtendedSpace,
        SHRINK,
        SYSTEM_SHIELD,
        PrimaryGPTPartition
    }
}
