namespace WindowsPartitionManager.Dialogs
{
    /// <summary>
    /// Where the backup image import dialog was opened from; no caller names a member yet.
    /// </summary>
    public enum BackupRestoreInvokeType
    {
    }
}
