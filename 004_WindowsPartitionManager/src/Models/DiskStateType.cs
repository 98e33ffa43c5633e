namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// A disk's part in a clone.
    /// </summary>
    public enum DiskStateType
    {
        other,
        source,
        target
    }
}
