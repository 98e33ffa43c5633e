namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The layout of the writing screens.
    /// </summary>
    public enum ConvertPartitionUIConfig
    {
        Default,
        NewBatch8
    }
}
