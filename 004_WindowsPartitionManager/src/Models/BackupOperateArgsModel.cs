namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The arguments of the current backup run.
    /// </summary>
    public class BackupOperateArgsModel
    {
        public BackupModeType OperateType { get; set; }
    }
}
