namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Partition kind as the native partition library numbers it.
    /// </summary>
    public enum NativePartitionType
    {
    }
}
