namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// The screen the PE image writing goes back to.
    /// </summary>
    public class PEBurnAgentVM : PageVMBase
    {
    }
}
