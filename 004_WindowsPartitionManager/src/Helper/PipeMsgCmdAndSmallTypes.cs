/*
 * Declares numeric codes and plain value structs used across the program: command codes, task
 * steps, scan kinds, result and icon kinds, and point and rectangle structs laid out like their
 * Win32 namesakes. No type here has behavior; the meaning lies in each member's number. A member
 * without an explicit value takes the previous value plus one, so explicit values start new groups
 * and leave gaps between them.
 */
namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Codes run from None 0 to SetStartDisk 24, then restart at 30, 50, 60 and 70; for example,
    /// DeleteBitLocker is 39 and DestroyConvert is 58.
    /// </summary>
    public enum PipeMsgCmd
    {
        None,
        ChangeLetter,
        Delete,
        Format,
        Create,
        Split,
        Merge,
        Resize,
        Extend,
        Enum,
        StartMigrate,
        StopMigrate,
        MigrateInfo,
        CompressSize,
        ProgramOccupy,
        QueryBackup,
        DiskConvertFormat,
        PrimaryConvertLogical,
        AutoMountPoint,
        DiskCloneSmall,
        PartitionClone,
        DiskClone,
        StopClone,
        CloneInfo,
        SetStartDisk,
        DiskOnline = 30,
        DiskClean,
        MultiSystem,
        CheckFileSystemSize,
        DeleteShadowCopy,
        CalcDiskAutoPreview,
        PartitionAnalys,
        GetVolumeNumber,
        InitDiskType,
        DeleteBitLocker,
        PEStartBurn,
        GetBurnDevice,
        DestoryBurn,
        ScanPartFile = 50,
        CheckPartConvert,
        StopScanPartFile,
        StartConvert,
        GetFileInfo,
        MoveLargeFile,
        GetMovedSize,
        GetConvertStatus,
        DestroyConvert,
        PartDataParse = 60,
        StopDataParse,
        GetDataParseProgress,
        UpdateCheck,
        Win11Update = 70
    }

    public enum PlatformId
    {
        PlatformX86 = 0,
        PlatformPowerPC = 1,
        PlatformMac = 2
    }

    public struct POINT
    {
        public int x;
        public int y;
    }

    /// <summary>
    /// Field order follows the Win32 MINMAXINFO structure, and structs lay out sequentially by
    /// default, so reordering the fields would shift their offsets.
    /// </summary>
    public struct MINMAXINFO
    {
        public POINT ptReserved;
        public POINT ptMaxSize;
        public POINT ptMaxPosition;
        public POINT ptMinTrackSize;
        public POINT ptMaxTrackSize;
    }

    /// <summary>
    /// Holds edges, not a size: left 10 and right 110 give a width of 100.
    /// </summary>
    public struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    /// <summary>
    /// No member is 0, so default(QueryCmd) matches none of Stop 2, Continue 3 or Exit 4.
    /// </summary>
    public enum QueryCmd
    {
        Stop = 2,
        Continue,
        Exit
    }

    public enum TaskStep
    {
        UNKNOWN = 0,
        GET_SOURCE_DISK = 1,
        SEPARATE_PART,
        SET_TARGET_DISK,
        DELETE_REG,
        COPY_PART_EFI,
        COPY_PART_MSR,
        COPY_PART_OS,
        SET_ONLINE_DISK,
        REPAIR_BCD,
        SET_GUID,
        SHADOWCREATE,
        SHADOWSUCCESS,
        SHADOWFAIL,
        RESIZESTART,
        COPYEND,
        RESIZEEND,

        CHANGE_LETTER = 101,
        DELETE_PART,
        FORMAT_PART,
        CREAT_PART,
        EDIT_ADJUST,
        TARGET_COMPRESS,
        COMPRESS,
        TARGET_EXTEND,
        EXTEND,
        TARGET_MOVE,
        MOVE,
        REVISE_PART_DATA,
        MOVE_FILE_DATA,
        REPAIR_FILESYS,
        CHECKPART,
        CHECKPARTFILESIZE,
        CONFIGDOWNLOAD,
        PEDOWNLOAD,
        BURNISO,

        /// <summary>
        /// These steps take 301 to 306, and the unnumbered states after them take 307 to 311, so
        /// adding a step here renumbers those states.
        /// </summary>
        FSCS_SACNFILE = 301,
        FSCS_CHECKSIZE,
        FSCS_MOVEFILE,
        FSCS_CREATE_ROOT,
        FSCS_CREATE_DIR,
        FSCS_WRITEBOOT,

        /// <summary>
        /// The steps of writing a PE image: not started, writing, being stopped, written, and
        /// ended by a download.
        /// </summary>
        Initial,
        Doing,
        Cancelling,
        Done,
        Finish,
    }

    public enum ScanDataType
    {
        None = -1,
        ScanThumb = 0,
        ScanPartition,
        ScanStatus,
        ScanProgress,
        ScanData,
        MinMemory,
        BadTrack,
        /// <summary>
        /// What a preview query lists, as flags apart from the scan kinds above: files, folders or
        /// both.
        /// </summary>
        File = 8,
        /// <summary>
        /// File and Folder together give 24, which no member names.
        /// </summary>
        Folder = 16,
    }

    public enum InfoType
    {
        Normal = 0,
        Mft,
        Fat,
        Reserve,
    }
    /// <summary>
    /// DownloadFail is 0, so an unset value reads as a download failure.
    /// </summary>
    public enum PeCreateErrorType
    {
        DownloadFail,
        OutofSpace,
        NetWorkError,
        FirmwareError,
        UnzipError,
        FormatError,
    };
    public enum MessageIcon : byte
    {
        Warn,
        Error,
        Ok
    };

    public enum OtherOpeartionType : byte
    {
        DataCollectConfig,
        MemCount,
    };

}
