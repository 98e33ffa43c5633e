namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// What a backup run does: back up, or verify an image.
    /// </summary>
    public enum BackupModeType
    {
        Backup,
        VerityBand
    }
}
