namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// What a backed-up partition serves for.
    /// </summary>
    public enum BackPartitionUsage
    {
        Normal,
        EFI
    }
}
