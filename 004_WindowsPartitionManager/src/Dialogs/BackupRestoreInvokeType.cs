namespace WindowsPartitionManager.Dialogs
{
    /// <summary>
    /// Where the backup image import dialog was opened from.
    /// </summary>
    public enum BackupRestoreInvokeType
    {
        SystemRestore
    }
}
