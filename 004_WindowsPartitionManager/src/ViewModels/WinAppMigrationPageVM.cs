namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// Migrates installed Windows applications to another partition.
    /// </summary>
    public class WinAppMigrationPageVM : PageVMBase
    {
    }
}
