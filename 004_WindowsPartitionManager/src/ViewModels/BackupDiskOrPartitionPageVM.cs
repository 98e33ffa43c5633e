namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// The screen that backs up a disk or partitions.
    /// </summary>
    public class BackupDiskOrPartitionPageVM : BackupPageVMBase
    {
    }
}
