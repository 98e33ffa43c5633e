namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// The screen that adds drivers to the new PE image.
    /// </summary>
    public class UEWE10PEAddDriverVM : PageVMBase
    {
    }
}
