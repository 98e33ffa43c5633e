namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Whether the repair information comes with its log.
    /// </summary>
    public enum SeletctLogType
    {
        No,
        Yes
    }
}
