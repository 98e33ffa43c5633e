namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Partition style of a disk and kind of a partition; numeric on the wire (partition_type). Single bits, since callers test it with HasFlag.
    /// </summary>
    [System.Flags]
    public enum PartitionType
    {
        MBR = 1 << 0,
        GPT = 1 << 1,
        Normal = 1 << 2,
        System = 1 << 3,
        MSR_PARTITION = 1 << 4,
        Extended = 1 << 5,
        Simple = 1 << 6,
        Base = 1 << 7,
        EfiOrMsr = 1 << 8,
        Primary = 1 << 9,
        Unallocated = 1 << 10,
        MSR = 1 << 11,
        EFI = 1 << 12,
        Basic = 1 << 13,
        UNALLOCATED_PARTITION = 1 << 14,
        Data = 1 << 15,
        Any = 1 << 16,
        Unknown = 1 << 17,
        ESP = 1 << 18,
        GPT_Reserved = 1 << 19,
        Windows = 1 << 20,
        IceFish2 = 1 << 21,
        Logical = 1 << 22,
        Recovery = 1 << 23,
        UnLocated = 1 << 24,
        Condition = 1 << 25,
        Free = 1 << 26
    }
}
