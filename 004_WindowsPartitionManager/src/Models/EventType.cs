namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The messages the program and the backup agent exchange; the number travels as the request
    /// command of each message.
    /// </summary>
    public enum EventType
    {
        EventType_BackupProxy_GetWindowsInfo,
        EventType_BackupProxy_BackupImpart,
        EventType_BackupProxy_RestoreSystemBackup,
        EventType_BackupProxy_RestoreTargetDirectory,
        EventType_BackupProxy_RestoreVersionNumber,
        EventType_BackupProxy_RestoreTargetDiskInfo,
        EventType_BackupProxy_GetBackupWindowsInfo,
        EventType_BackupProxy_DiskBackup,
        EventType_BackupProxy_StopBackup
    }
}
