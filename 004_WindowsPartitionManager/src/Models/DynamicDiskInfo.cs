namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// A dynamic disk: its volumes are kept in the disk's own database.
    /// </summary>
    public class DynamicDiskInfo : DiskInfo
    {
    }
}
