namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The views of the UEFI boot repair screen, in the order the repair goes through them.
    /// </summary>
    public enum RepairDiskUEFIViewType
    {
        ChooseDisk,
        FixUefiStarted,
        FixingUEFI,
        FinishFix
    }
}
