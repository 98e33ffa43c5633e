namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// The backup home screen.
    /// </summary>
    public class BackupMainPageVM : BackupPageVMBase
    {
    }
}
