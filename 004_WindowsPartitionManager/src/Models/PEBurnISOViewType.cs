namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The view of the PE writing screen: choosing an image, checking the disk, downloading the image, and the restart once written.
    /// </summary>
    public enum PEBurnISOViewType
    {
        PEBurnISO_ViewWaitISO,
        PEBurnISO_ViewCheckDisk,
        PEBUrnISO_ViewDownLoadPE,
        PEBurnISO_ViewPower
    }
}
