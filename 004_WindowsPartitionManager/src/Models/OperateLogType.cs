namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Kind of an entry of the backup log.
    /// </summary>
    public enum OperateLogType
    {
        CreateBackupFile,
        OpreateSuccess
    }
}
