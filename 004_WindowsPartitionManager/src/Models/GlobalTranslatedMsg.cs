namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The conditions the partition manager has a confirmation or notice text for; the name of each
    /// is also the key of its text.
    /// </summary>
    public enum GlobalTranslatedMsg
    {
        DeletePartition,
        DeleteMasterDiskFirstPart,
        DeleteAllPartition,
        BitlockerViewPartitionDetailed,
        RedisplayTasksNeedToBeConfirmedMethod,
        BitLockerAndAlignError,
        BitLockerAndMaxSupportError,
        ConvertingDiskTypeToMBR,
        ConvertingDiskTypeToMBR4,
        ConvertingDiskTypeToGPT,
        ConvertingDiskTypeToPrimPart,
        NeedAwareOnInitExtendFileDirWhenCreatePart,
        DataLostInspectPartCloneImpact
    }
}
