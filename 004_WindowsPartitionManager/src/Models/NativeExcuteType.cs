namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Task kinds of the native partition library.
    /// </summary>
    public enum NativeExcuteType
    {
        Custom,
        Convert,
        ChangeTypeId,
        CreateNtfs,
        Check,
        CreateFat32,
        Wipe,
        MarkActive,
        Format,
        Extend,
        Resize,
        CreateFat,
        Move,
        Split,
        JustWrite,
        Undo,
        Import,
        IOT,
        BackupOrRestore,
        Hidden,
        ChangeSerialNumber,
        DeletePartition,
        ChangeId,
        CheckPartition,
        CreatePartition,
        FormatDisk,
        SplitUndo,
        ResizeUndo,
        ResizeEx,
        AligenPartition,
        ConvertMbr2Gpt,
        ConvertGpt2Mbr
    }
}
