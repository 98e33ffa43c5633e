namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// What a boot repair does with the external disk's boot entry.
    /// </summary>
    public enum ExternalDiskType
    {
        Set
    }
}
