namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// A basic disk: its partitions are listed in its partition table.
    /// </summary>
    public class BasicDiskInfo : DiskInfo
    {
    }
}
