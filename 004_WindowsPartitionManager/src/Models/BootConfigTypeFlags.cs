namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// How the system starts: from the BIOS, from UEFI, or both.
    /// </summary>
    [System.Flags]
    public enum BootConfigTypeFlags
    {
        BCD_BIOS = 1,
        BCD_UEFI = 2
    }
}
