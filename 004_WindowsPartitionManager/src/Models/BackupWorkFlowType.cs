namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Where a backup page stands: choosing what to back up, backing up, or in its settings.
    /// </summary>
    public enum BackupWorkFlowType
    {
        None,
        Backup,
        Settings
    }
}
