namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Free space between the partitions of a disk, shown as a partition.
    /// </summary>
    public class UnallocatedPartitionInfoBase : PartitionInfo
    {
    }
}
