namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// File system of a partition; numeric on the wire (system_type). Case variants the callers use stand for the same value.
    /// </summary>
    public enum FileSystemType
    {
        UnKnown,
        Unknown = UnKnown,
        UNKNOWN = UnKnown,
        None,
        UNFORMAT,
        Unallocated,
        NTFS,
        FAT,
        FAT12,
        FAT16,
        FAT32,
        Fat32 = FAT32,
        exFAT,
        EXFAT = exFAT,
        XFAT,
        UDF,
        ReFS,
        Ceph,
        CephBackground
    }
}
