namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// The screen that adds drivers to a Windows 10 PE image.
    /// </summary>
    public class PEAddDriverVM : PageVMBase
    {
    }
}
