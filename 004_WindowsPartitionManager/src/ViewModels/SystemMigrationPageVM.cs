namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// Migrates the running system to another disk.
    /// </summary>
    public class SystemMigrationPageVM : PageVMBase
    {
    }
}
