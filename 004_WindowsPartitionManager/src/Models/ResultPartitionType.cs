namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// What a partition's space is used as.
    /// </summary>
    public enum ResultPartitionType
    {
        Normal,
        DynamicSpace
    }
}
