namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// A disk as the base library reads it straight from the hardware, without the volumes
    /// Windows mounts on it.
    /// </summary>
    public class OriginalDiskInfo : DiskInfo
    {
    }
}
