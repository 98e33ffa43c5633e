namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Kind of a backed-up partition.
    /// </summary>
    public enum BackPartitionType
    {
        Normal,
        SpecialPartition
    }
}
