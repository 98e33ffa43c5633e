namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// The screen that makes bootable PE media.
    /// </summary>
    public class PEBurnPageVM : PageVMBase
    {
    }
}
