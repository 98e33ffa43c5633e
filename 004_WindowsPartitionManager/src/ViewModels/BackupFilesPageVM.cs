namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// The screen that backs up files and folders.
    /// </summary>
    public class BackupFilesPageVM : BackupPageVMBase
    {
    }
}
