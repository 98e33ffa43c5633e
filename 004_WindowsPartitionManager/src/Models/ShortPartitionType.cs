namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Where a partition stands in the partition table.
    /// </summary>
    public enum ShortPartitionType
    {
        Primary,
        Logical,
        Extend
    }
}
