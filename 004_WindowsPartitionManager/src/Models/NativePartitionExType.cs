namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Extended partition kind as the native partition library numbers it.
    /// </summary>
    public enum NativePartitionExType
    {
    }
}
