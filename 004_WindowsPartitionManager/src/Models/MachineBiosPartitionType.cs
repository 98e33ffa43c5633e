namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// How this computer starts Windows: BIOS from an MBR disk, or UEFI from a GPT disk.
    /// </summary>
    public enum MachineBiosPartitionType
    {
        BIOS_Support_MBR,
        UEFI_Support_GPT
    }
}
