namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// An operation of the program, and how it stands; the flags combine, as in
    /// OEM分区修复功能 | 继续正在运行的进程.
    /// </summary>
    [System.Flags]
    public enum OperateType
    {
        SetHidePanel = 1 << 0,
        SetHidePanelForceNoNetwork = 1 << 1,
        SetShowPanel = 1 << 2,
        SetHidePanelWithCancel = 1 << 3,
        RestFormWithoutHidePanel = 1 << 4,
        Main = 1 << 5,
        Other = 1 << 6,
        Clone = 1 << 7,
        CloneDiskOrPartition = 1 << 8,
        DeletePart = 1 << 9,
        BitLocker = 1 << 10,
        F2FS_Resize = 1 << 11,
        RepairErrorPartition = 1 << 12,
        OEM分区修复功能 = 1 << 13,
        继续正在运行的进程 = 1 << 14,
        取消 = 1 << 15,
        WindowsInstallToDisk = 1 << 16,
        WindowsInstallFucMain = 1 << 17,
        Running = 1 << 18,
        Completed = 1 << 19,
        Error = 1 << 20
    }

    public enum OperateEnum
    {
        NONE,
        COMPLETED
    }

    public static class OperateTypeExtensions
    {
        extension(OperateType operateType)
        {
            /// <summary>
            /// COMPLETED once the operation carries the Completed flag.
            /// </summary>
            public OperateEnum OperateState => operateType.HasFlag(OperateType.Completed) ? OperateEnum.COMPLETED : OperateEnum.NONE;

            /// <summary>
            /// The operation's flags as text, for the log.
            /// </summary>
            public string OperateDescription => operateType.ToString();
        }
    }
}
