using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Win32;
using TS.Base;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// The partition manager's shared state: the disk and partition worked on, the operation in
    /// progress, the operations waiting to be applied and the mode flags of the task pages.
    /// </summary>
    public static class GlobalVariable
    {
        private static readonly ObservableCollection<PartitionOperation> applyPartitionOperateData = new ObservableCollection<PartitionOperation>();

        public static DiskInfo CurrentDisk { get; set; }

        public static PartitionInfo CurrentSelectedPartition { get; set; }

        /// <summary>
        /// The selected partition as the last task took it, with the free space around it.
        /// </summary>
        public static PartitionInfo EverSelectedPartInfo { get; set; }

        /// <summary>
        /// The unallocated space right before the selected partition, if any.
        /// </summary>
        public static PartitionInfo CurrentChoosePartFreeInfo => Neighbour(-1);

        /// <summary>
        /// The unallocated space right after the selected partition, if any.
        /// </summary>
        public static PartitionInfo CurrentChooseNextPartFreeInfo => Neighbour(1);

        public static PartitionOperationType OperationInProgress { get; set; }

        /// <summary>
        /// The operations chosen but not applied yet.
        /// </summary>
        public static IEnumerable<PartitionOperation> ApplyPartitionOperateData => applyPartitionOperateData;

        /// <summary>
        /// Partitions an applied operation is still running on.
        /// </summary>
        public static List<string> ExcutingPartitionName { get; } = new List<string>();

        public static List<Tuple<OperateType, string, string>> UnlockBitlockCurPart { get; } = new List<Tuple<OperateType, string, string>>();

        /// <summary>
        /// Per disk number: whether its partitions may be formatted.
        /// </summary>
        public static Dictionary<int, bool> CanFormatToDisk { get; } = new Dictionary<int, bool>();

        public static RequestRedisplayDialogInfo RequestRedisplayDialog { get; } = new RequestRedisplayDialogInfo();

        public static ActivatedUIWindow CurrentActivatedUIWindow { get; } = new ActivatedUIWindow();

        public static PartitionBasicWork BasicWork { get; } = new PartitionBasicWork();

        /// <summary>
        /// Only a registered copy counts as the full version.
        /// </summary>
        public static bool ProFullVersionBuy => RegisterHelper.IsRegisterSuccessed();

        public static WindowsVersion SystemVersion => GetSystemVersion();

        /// <summary>
        /// The thread the interface runs on.
        /// </summary>
        public static uint MainThreadId { get; set; }

        public static SizeUnit? SizeUnitSelectedValue { get; set; }

        /// <summary>
        /// How many scans may run side by side; above one only in the hidden test mode.
        /// </summary>
        public static int ParallelScanLength { get; set; } = 1;

        /// <summary>
        /// Whether the BitLocker prompt of the first automatic start is still due.
        /// </summary>
        public static bool CheckRunTheBitLocker { get; set; } = true;

        public static bool StorageSpaceIsReady { get; set; } = true;

        public static bool IsCopyPartitionError { get; set; }
        public static bool ApplyChangesFromTaskOnTime { get; set; }
        public static bool IsMoveVolume { get; set; }
        public static bool IsCloneDisk { get; set; }
        public static bool IsMerageUnallocateSpace { get; set; }
        public static bool IsInitializationDisk { get; set; }
        public static bool IsKeepOriginPartBySettingSize { get; set; }
        public static bool IsFormatting { get; set; }
        public static bool IsCompactVHD { get; set; }
        public static bool IsConvertingDiskType { get; set; }
        public static bool ConvertToGPT { get; set; }
        public static bool IsPartitionRestore { get; set; }
        public static bool IsCreatingPart { get; set; }
        public static bool LayoutOnly { get; set; }
        public static bool DedicatedInterface { get; set; }
        public static bool OperationCompletedButNotRestart { get; set; }
        public static bool OperationTaskEverCreateNewPart { get; set; }
        public static bool ConvertMbrToGptInOnlyWipePartition { get; set; }
        public static bool FocusPendingOperationRed { get; set; }
        public static bool DisplayToMbrPartNotCompleted { get; set; }
        public static bool UnlockAllBitlockDisk { get; set; }
        public static string MsgDeleteMasterDiskText { get; set; }
        public static string ExecutePartitionOperateID { get; set; }
        public static string DispalyPartitionFSType { get; set; }
        public static double CreatingPartitionUsedSize { get; set; }
        public static byte[] DesireFirstSectorByte { get; set; }
        public static PartitionSometimeChoice CurrentSelectedPartitionUserChoice { get; set; }
        public static FileSystemType CurrentSelectedPartitionUserChoiceFSType { get; set; }

        public static bool IsDataDisk(DiskInfo disk)
        {
            return disk != null && disk.IsDataDisk;
        }

        /// <summary>
        /// A partition the user sees and works with: one with a drive letter.
        /// </summary>
        public static bool IsNormalPartForUser(PartitionInfo partition)
        {
            return partition != null && !string.IsNullOrEmpty(partition.Mount_point);
        }

        /// <summary>
        /// Queues an operation on a partition of the current disk; it runs when the queue is applied.
        /// </summary>
        public static void AddApplyPartitionOperate(OperateType operateType, string describe, string partitionId)
        {
            PartitionOperation operation = new PartitionOperation(operateType == OperateType.DeletePart ? PartitionOperationType.PartDelete : operateType == OperateType.BitLocker ? PartitionOperationType.BitLocker : PartitionOperationType.None)
            {
                Partition = CurrentDisk?.Partitions.FirstOrDefault(p => p.Uuid == partitionId),
                IndexID = CurrentDisk?.Index ?? -1,
                OperationDisplayDetailInfo = describe,
                RelatedGuid = Guid.NewGuid().ToString()
            };
            AddApplyPartitionOperate(operation);
        }

        internal static void AddApplyPartitionOperate(PartitionOperation operation)
        {
            applyPartitionOperateData.Add(operation);
        }

        internal static void RemoveApplyPartitionOperate(PartitionOperation operation)
        {
            applyPartitionOperateData.Remove(operation);
        }

        private static PartitionInfo Neighbour(int step)
        {
            List<PartitionInfo> partitions = CurrentDisk?.Partitions.OrderBy(p => p.Disk_offset).ToList();
            int index = partitions?.IndexOf(CurrentSelectedPartition) ?? -1;
            PartitionInfo neighbour = index < 0 || index + step < 0 || index + step >= partitions.Count ? null : partitions[index + step];
            return neighbour != null && neighbour.IsAllocatableSpace ? neighbour : null;
        }

        private static WindowsVersion GetSystemVersion()
        {
            Version version = Environment.OSVersion.Version;
            bool server = string.Equals(Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "InstallationType", null) as string, "Server", StringComparison.OrdinalIgnoreCase);
            switch (version.Major * 10 + version.Minor)
            {
                case 51:
                    return WindowsVersion.Windows_XP;
                case 52:
                    return WindowsVersion.Windows_2003;
                case 60:
                    return server ? WindowsVersion.Windows_2008 : WindowsVersion.Windows_Vista;
                case 61:
                    return server ? WindowsVersion.Windows_2008R2 : WindowsVersion.Windows_7;
                case 62:
                    return server ? WindowsVersion.Windows_2012 : WindowsVersion.Windows_8_X;
                case 63:
                    return server ? WindowsVersion.Windows_2012R2 : WindowsVersion.Windows_8_1;
                case 100:
                    // Windows Server 2019 is build 17763 and 2022 is build 20348.
                    return !server ? WindowsVersion.Windows_10 : version.Build >= 20348 ? WindowsVersion.Windows_2022 : version.Build >= 17763 ? WindowsVersion.Windows_2019 : WindowsVersion.Windows_2016;
                default:
                    return WindowsVersion.Windows_Unknown;
            }
        }
    }
}
