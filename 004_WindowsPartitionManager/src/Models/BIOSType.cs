namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Firmware of the machine (bios_uefi).
    /// </summary>
    public enum BIOSType
    {
        BIOS,
        UEFI
    }
}
