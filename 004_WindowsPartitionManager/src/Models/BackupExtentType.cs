namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Whether a backup is full.
    /// </summary>
    public enum BackupExtentType
    {
        ByFull
    }
}
