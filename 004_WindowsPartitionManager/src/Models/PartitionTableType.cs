namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Partition table of a disk; numeric on the wire (dpt_type).
    /// </summary>
    public enum PartitionTableType
    {
        RAW,
        MBR,
        GPT,
        PartitionTableType_MBR = MBR,
        PartitionTableType_GPT = GPT,
        Unknown,
        Uninitialized = RAW
    }
}
