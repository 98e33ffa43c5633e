namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Kind of a backup task; saved in the backup task files.
    /// </summary>
    public enum BackupTaskType
    {
        None,
        BackupData,
        BackupFile,
        UserCustomBackup,
        BackupMachine,
        AddWindowsBootEntry,
        AnalyzeBackup,
        StartRestore
    }
}
