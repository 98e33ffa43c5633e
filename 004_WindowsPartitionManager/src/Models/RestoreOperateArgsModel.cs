namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The arguments of the current restore run; BackupPath is the folder of the images.
    /// </summary>
    public class RestoreOperateArgsModel
    {
        public string BackupPath { get; set; } = string.Empty;
    }
}
