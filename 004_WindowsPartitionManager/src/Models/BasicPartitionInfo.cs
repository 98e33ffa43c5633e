namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// A partition of a basic disk.
    /// </summary>
    public class BasicPartitionInfo : PartitionInfo
    {
    }
}
