namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// A partition of a dynamic disk.
    /// </summary>
    public class DynamicPartitionInfo : PartitionInfo
    {
    }
}
