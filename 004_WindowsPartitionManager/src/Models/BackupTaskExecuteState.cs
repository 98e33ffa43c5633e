namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Where a backup task stands.
    /// </summary>
    public enum BackupTaskExecuteState
    {
        waitting,
        HaveSuccessfulBackup
    }
}
