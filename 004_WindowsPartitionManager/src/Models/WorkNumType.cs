namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The kind of a timed work stage.
    /// </summary>
    public enum WorkNumType
    {
        Other
    }
}
