namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Kind of a disk backup; numeric on the wire (backup_type).
    /// </summary>
    public enum BackupType
    {
    }
}
