namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Media of a disk; numeric on the wire (disk_type).
    /// </summary>
    public enum DiskMediaType
    {
        SSD,
        DynamicDisk
    }
}
