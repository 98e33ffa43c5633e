namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The operations of the partition menu; their names are parsed from text, so the names are the contract.
    /// </summary>
    public enum PartitionOperationType
    {
        None,
        CreatePartition,
        FormatPartition,
        DeletePartition,
        ChangeDriveLetter,
        BitLocker,
        InitializationDisk,
        PartEdit,
        PartDelete,
        PartitionClone,
        PartitionCloneWithoutCreatePartition,
        ChangePartitionSID,
        ConvertingDiskTypeToGPT,
        ConvertingDiskTypeToMBR,
        EjectPartition,
        MergeUnallocated,
        FileRecovery,
        PartInspection,
        UserConsole,
        Open_VHDAssistant,
        TrimFreeSpace,
        HyperPartition,
        PartitionProperties,
        /// <summary>
        /// The operations of the task dialogs the operation menu opens besides the ones above.
        /// </summary>
        SplitPartition,
        MergePartition,
        ShowHidePartition,
        ExFATToFAT32
    }
}
