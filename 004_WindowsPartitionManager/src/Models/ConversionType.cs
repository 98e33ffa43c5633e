namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The partition-table conversion a disk takes; the _Params kinds need a number (the partitions
    /// that stand in the way) in their notice.
    /// </summary>
    public enum ConversionType
    {
        None,
        Convert_GPT_2_MBR,
        Convert_GPT_2_MBR_4_Params,
        Convert_MBR_2_GPT,
        Convert_MBR_2_GPT_4_Params,
        Convert_MBR_2_GPT_5_Params
    }
}
