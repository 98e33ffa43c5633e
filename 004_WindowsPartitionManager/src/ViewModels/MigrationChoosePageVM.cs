namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// Chooses the kind of migration: the system or Windows applications.
    /// </summary>
    public class MigrationChoosePageVM : PageVMBase
    {
    }
}
