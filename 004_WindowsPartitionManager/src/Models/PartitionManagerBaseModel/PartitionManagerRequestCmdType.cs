using Newtonsoft.Json;

namespace WindowsPartitionManager.Models.PartitionManagerBaseModel
{
    public enum PartitionManagerRequestCmdType
    {
        /// <summary>
        /// Codes start at 1 and follow declaration order up to DiskOnlineStatus at 15.
        /// </summary>
        ChangeLetter = 1,
        FormatPartition,
        CreatePartition,
        DeletePartition,
        ResizeOrMovePartition,
        SplitPartition,
        MergePartitionOld,
        ConvertPartitionType,
        CheckPartitionData,
        RestorePartitionTable,
        MergePartitionNew,
        InitDiskType,
        CheckDiskPartOccupy,
        FixDiskAutoMount,
        DiskOnlineStatus,
        /// <summary>
        /// Pinned to 18. The implicit members end at 15, so no member has 16 or 17.
        /// </summary>
        ResizeUploadDiskLayout = 18,
        /// <summary>
        /// Operations the task dialogs name that the list above lacks; their codes are not known,
        /// so they follow on from 19.
        /// </summary>
        PartitionDeleteAndExtended,
        PartitionDistribute,
        PartitionTransfer,
        PartitionDriveTypeChange,
        PartitionDriveAllTypeChange,
        PartitionDriveAllAssign,
        PartitionDriveAllTypeSwap,
        PartitionIdentifierChange,
        PartitionPartitionStyleChange,
        PartitionBreakMirror,
        EnablePartition,
        DisablePartition,
        /// <summary>
        /// No operation chosen yet (the field's default).
        /// </summary>
        Unknown = 0
    }
}
