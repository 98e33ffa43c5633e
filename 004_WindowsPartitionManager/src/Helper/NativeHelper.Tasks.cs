using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The native task model: a task on one partition of one disk, the commands it queues and the
    /// tables the command text is built from.
    /// </summary>
    public static partial class NativeHelper
    {
        /// <summary>
        /// What a native task does to its partition or disk.
        /// </summary>
        public enum PartitionOperation
        {
            ConvertPartitionType,
            Format,
            Delete,
            Resize,
            Extend,
            Move,
            Create,
            CheckPartition,
            FormatDisk,
            ChangeId,
            ChangeTypeId,
            ChangeSerialNumber,
            ResizeEx,
            AligenPartition,
            ConvertMbr2Gpt,
            ConvertGpt2Mbr,
            DeletePartition,
            ConvertMbr2GptNoDataLoss,
            ConvertGpt2MbrNoDataLoss,
            SplitPartition,
            ResizeMaximum,
            ResizeMinimum,
            AllocateFreeSpace,
            DistributeFreeSpace,
            MultiResize,
            NtfsChkdsk,
            Fat32Chkdsk,
            Fat12Chkdsk,
            Fat16Chkdsk,
            ScanBadSector,
            Search3rdOS,
            ResizeResursion,
            PartitionProperty,
            DiskProperty,
            ConvertPartitionType2,
            CopyPartition,
            CopyDisk,
            PartitionProperty2,
            ReadOnly,
            RemoveReadOnly,
            Hide,
            UnHide,
            Wipe,
            MarkPartitionActive,
            DriveLetter,
            VolumeLabel,
            Property,
            AllFileSystemCheck,
            Undelete
        }

        public enum TaskStatus
        {
            Waitting
        }

        /// <summary>
        /// Do is a task's first run; ReDo runs it again after an undo.
        /// </summary>
        public enum TaskExcuteAction
        {
            Do,
            ReDo
        }

        /// <summary>
        /// One native task and the script lines it has queued; Source and Target are diskpart
        /// lines, the Undo/Redo lists snapshots of them.
        /// </summary>
        public class TaskInfo
        {
            /// <summary>
            /// The key of the task's commands in DicNativeCommands.
            /// </summary>
            public int TaskIndex { get; set; }
            public PartitionOperation Operation { get; set; }
            public FileSystemType FileSystem { get; set; }
            public string LabelName { get; set; }
            public DiskInfo SourceDisk { get; set; }
            public PartitionInfo SourcePartition { get; set; }
            public DiskInfo OriginalTargetDisk { get; set; }
            public List<string> Source { get; set; } = new List<string>();
            public List<string> Target { get; set; } = new List<string>();
            public List<string> UndoSource { get; set; }
            public List<string> UndoTarget { get; set; }
            public List<string> RedoSource { get; set; }
            public List<string> RedoTarget { get; set; }
            /// <summary>
            /// The disk map file the task writes the resulting layout to.
            /// </summary>
            public string ExtensionTarget { get; set; }
            public string Extension { get; set; }
            public TaskExcuteAction ExcuteAction { get; set; }
            public object CreatePartitionModel { get; set; }
            public List<int> PartitionIndexes { get; set; } = new List<int>();
            /// <summary>
            /// The backed-up rows of the disk layout, in order.
            /// </summary>
            public List<RowDataBackUp> RowDataBackUpFile { get; set; } = new List<RowDataBackUp>();
            public bool IsUpdateFile { get; set; }
            /// <summary>
            /// The rows read back from the disk; null until the task has read them.
            /// </summary>
            public List<RowDataBackUp> Reads { get; set; }
            public TaskStatus TaskStatus { get; set; }
            public IEnumerable<MultiPartitionInfo> MultiPartitions { get; set; } = new List<MultiPartitionInfo>();
        }

        /// <summary>
        /// One backed-up row of a disk layout.
        /// </summary>
        public class RowDataBackUp
        {
            public bool IsDeleted { get; set; }
            public bool IsCompeleted { get; set; }
            public int XOrder { get; set; }
            public string OrderInfo { get; set; } = "";
        }

        /// <summary>
        /// A disk as the native tasks see it.
        /// </summary>
        public class DiskInfo
        {
            public int Index { get; set; }
            /// <summary>
            /// PartitionType.MBR or PartitionType.GPT.
            /// </summary>
            public PartitionType PartitionType { get; set; }
            public List<PartitionInfo> Partitions { get; set; } = new List<PartitionInfo>();
            public PartitionInfo ExtendPartition { get; set; }
            public string DiskMapFile { get; set; }
            public bool Lock { get; set; }
        }

        /// <summary>
        /// A partition as the native tasks see it; offsets and sizes are bytes.
        /// </summary>
        public class PartitionInfo
        {
            public int Index { get; set; }
            public bool IsMbr { get; set; }
            public bool IsBoot { get; set; }
            public bool IsActive { get; set; }
            public bool IsSystemReserved { get; set; }
            /// <summary>
            /// For the extended partition: kept out of the partition count.
            /// </summary>
            public bool IsReserved { get; set; }
            public DriveType DeviceType { get; set; }
            public FileSystemType FileSystem { get; set; }
            /// <summary>
            /// A file system name that replaces FileSystem in the FORMAT line when set.
            /// </summary>
            public string SystemType { get; set; }
            /// <summary>
            /// The partition type as Win32_DiskPartition names it; FileHelper.DefaultId gives its id.
            /// </summary>
            public string NumericId { get; set; }
            /// <summary>
            /// The root path of the partition's files.
            /// </summary>
            public string NtfsPartionName { get; set; }
            public string _driveLetter { get; set; }
            public string _label { get; set; }
            public bool _isHidden { get; set; }
            public ulong Offset { get; set; }
            public ulong Length { get; set; }
            public ulong PartitionOffset { get; set; }
            public ulong PartitionSize { get; set; }
            public ulong DataOffset { get; set; }
            public ulong AlignmentSize { get; set; }
            public ulong NoEndReservedShrinkSize { get; set; }
            public double NoStartReservedShrinkSize { get; set; }
            public double OffsetDiff { get; set; }
            public ulong TotalReservedSize { get; set; }

            /// <summary>
            /// Copies the partition's folders and files into the given folder; false when any of
            /// them could not be copied.
            /// </summary>
            public bool CreateNativeCopy(string path)
            {
                try
                {
                    CopyDirectory(new DirectoryInfo(NtfsPartionName), Directory.CreateDirectory(path));
                    return true;
                }
                catch (Exception e)
                {
                    Common.LogManager.CommonLogger.Error(e, "CreateNativeCopy");
                    return false;
                }
            }

            private static void CopyDirectory(DirectoryInfo source, DirectoryInfo target)
            {
                foreach (FileInfo file in source.GetFiles())
                {
                    file.CopyTo(Path.Combine(target.FullName, file.Name), true);
                }
                foreach (DirectoryInfo directory in source.GetDirectories())
                {
                    CopyDirectory(directory, target.CreateSubdirectory(directory.Name));
                }
            }
        }

        /// <summary>
        /// One queued native command; two entries with the same operation, type, command and tag
        /// are the same command.
        /// </summary>
        public class NativeInfo
        {
            public PartitionOperation Operation { get; set; }
            public NativeExcuteType ExcuteType { get; set; }
            public string Command { get; set; }
            public List<string> Params { get; set; } = new List<string>();
            public string Tag { get; set; }
            public bool Result { get; set; }
            public List<string> BeforeCommands { get; set; }
            public List<bool> BeforeNoCheckResultCommands { get; set; }
            public List<string> AfterCommands { get; set; }
            public List<bool> AfterNoCheckResultCommands { get; set; }

            public override bool Equals(object obj)
            {
                return obj is NativeInfo other && Operation == other.Operation && ExcuteType == other.ExcuteType && Command == other.Command && Tag == other.Tag;
            }

            public override int GetHashCode()
            {
                return HashCode.Combine(Operation, ExcuteType, Command, Tag);
            }
        }

        /// <summary>
        /// The WMI query for one partition's type: {2} the disk index, {3} the partition index.
        /// </summary>
        private static class Resources
        {
            public const string GetPartitionInfo = "SELECT Type FROM Win32_DiskPartition WHERE DiskIndex = {2} AND Index = {3}";
        }

        /// <summary>
        /// The diskpart SET ID value for each Win32_DiskPartition type.
        /// </summary>
        private static class FileHelper
        {
            public static readonly Dictionary<string, string> DefaultId = new Dictionary<string, string>
            {
                { "12-bit FAT", "01" },
                { "16-bit FAT", "04" },
                { "Extended Partition", "05" },
                { "MS-DOS V4 Huge", "06" },
                { "Installable File System", "07" },
                { "Win95 w/Extended Int 13", "0C" },
                { "Extended w/Extended Int 13", "0F" },
                { "GPT: System", "c12a7328-f81f-11d2-ba4b-00a0c93ec93b" },
                { "GPT: Basic Data", "ebd0a0a2-b9e5-4433-87c0-68b6b72699c7" }
            };
        }

        /// <summary>
        /// The space kept free before a first partition: 1 MiB, plus the 64 KiB and 16 MiB
        /// alignment steps.
        /// </summary>
        private static class DriverHelper
        {
            public const ulong DefaultReleaseLength = 1048576;

            public static readonly IEnumerable<long> AlignmentList = new long[] { 65536, 16777216 };
        }

        /// <summary>
        /// Switches for the script text: 0 and 1 set to 1 leave QUICK out of the FAT12 and FAT16
        /// formats, 2 set to 1 adds NOERR to the FAT32 format on GPT.
        /// </summary>
        private static class NativeSystemHelper
        {
            public static readonly Dictionary<int, int> VernierDictionary = new Dictionary<int, int> { { 0, 0 }, { 1, 0 }, { 2, 0 } };
        }

        private static class Miscellaneous
        {
            [DllImport("kernel32.dll")]
            private static extern bool GetFirmwareType(out int firmwareType);

            /// <summary>
            /// True when Windows started from UEFI firmware (FirmwareTypeUefi is 2).
            /// </summary>
            public static bool IsRunOnUEFI => OperatingSystem.IsWindows() && GetFirmwareType(out int type) && type == 2;
        }

        public static bool IsNotNullOrAny<T>(this IEnumerable<T> source)
        {
            return source != null && source.Any();
        }
    }
}
