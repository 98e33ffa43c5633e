namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// What a partition found on a disk holds, as the lost-partition recovery tells them apart.
    /// </summary>
    public enum PartitionInfoType
    {
        UNKNOWN_PARTITION,
        EFI_PARTITION,
        NTFS_PARTITION,
        BIOS_BOOT_PARTITION,
        EXT_PARTITION,
        EXT_LOGICAL
    }
}
