namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Which PE writing screen is shown: the new PE, or the Windows 10 PE.
    /// </summary>
    public enum PageType
    {
        PEBurnISONew,
        PEBurnISOWin10
    }
}
