using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows;
using WindowsPartitionManager.Helper;
using CloneProgressInfo = WindowsPartitionManager.Helper.CloneProgressInfo;
using WindowsPartitionManager.Models;
using TS.Common;

namespace WindowsPartitionManager.ViewModels
{
    public partial class ClonePartitionPageVM
    {
        private const double MB = 1024 * 1024;

        private OperateType currentOperateType;
        private UpdatePartInfoMode updatePartInfoMode;
        private string hintString;
        private string taskBarHintString;
        private string hintBottomString;
        private bool isCloneLetterShow = true;
        private long copyedBytes;
        private readonly ValidateServiceInfo validateServiceInfo = new ValidateServiceInfo();

        /// <summary>
        /// The state of the clone: ready, running, completed or failed.
        /// </summary>
        public OperateType CurrentOperateType
        {
            get { return currentOperateType; }
            set { SetProperty(ref currentOperateType, value, () => CurrentOperateType); }
        }

        /// <summary>
        /// The MBR disks; on a BIOS system only they can be cloned from.
        /// </summary>
        public List<DiskInfo> NotContainMbrSystemDiskInfos { get; set; } = new List<DiskInfo>();

        /// <summary>
        /// Whether the disks are read again (disk select) or taken as listed (main page).
        /// </summary>
        public UpdatePartInfoMode UpdatePartInfoMode
        {
            get { return updatePartInfoMode; }
            set { SetProperty(ref updatePartInfoMode, value, () => UpdatePartInfoMode); }
        }

        public string HintString
        {
            get { return hintString; }
            set { SetProperty(ref hintString, value, () => HintString); }
        }

        public string TaskBarHintString
        {
            get { return taskBarHintString; }
            set { SetProperty(ref taskBarHintString, value, () => TaskBarHintString); }
        }

        public string HintBottomString
        {
            get { return hintBottomString; }
            set { SetProperty(ref hintBottomString, value, () => HintBottomString); }
        }

        /// <summary>
        /// The steps of the clone for the step bar, in PartitionCloneViewType order.
        /// </summary>
        public List<ViewSwitchInfo> ViewSwitchInfoList { get; } = new List<ViewSwitchInfo>();

        /// <summary>
        /// What the page that opened this one handed over; null when opened from the home view.
        /// </summary>
        public PageParamInfo FromParentPageParam { get; set; }

        /// <summary>
        /// Whether the target's drive letter can still be chosen.
        /// </summary>
        public bool IsCloneLetterShow
        {
            get { return isCloneLetterShow; }
            set { SetProperty(ref isCloneLetterShow, value, () => IsCloneLetterShow); }
        }

        /// <summary>
        /// Bytes copied so far.
        /// </summary>
        public long CopyedBytes
        {
            get { return copyedBytes; }
            set { SetProperty(ref copyedBytes, value, () => CopyedBytes); }
        }

        public DateTime ProcessStartTime { get; private set; }

        /// <summary>
        /// The attempts left to find the new target partition.
        /// </summary>
        public int RetryTimes { get; set; }

        public bool IsProgressing => CurrentOperateType == OperateType.Running;

        /// <summary>
        /// Whether the progress log is written every five seconds.
        /// </summary>
        public bool IsWriteFiveSecondLog { get; set; }

        /// <summary>
        /// Whether the progress is read while the disk may be removed.
        /// </summary>
        public bool IsReadDiskRemoveProgress { get; set; }

        /// <summary>
        /// Whether the target comes from two choices the user made (disk and partition).
        /// </summary>
        public bool IsTwoOptin => ExceptSourceDiskInfo != null && ExceptTargetDiskInfo != null;

        /// <summary>
        /// The longest a partition clone may run: a day.
        /// </summary>
        public int MaxRunTimeOut => 24 * 60 * 60 * 1000;

        public SelectEntityInfo SelectEntity { get; } = new SelectEntityInfo();

        /// <summary>
        /// The partitions of the chosen source disk and target disk.
        /// </summary>
        private IEnumerable<PartitionInfo> CurrentCloneSource => SourcePartitionDiskInfo?.Partitions ?? Enumerable.Empty<PartitionInfo>();

        private IEnumerable<PartitionInfo> CurrentCloneTarget => TargetPartitionDiskInfo?.Partitions ?? Enumerable.Empty<PartitionInfo>();

        private TimeSpan copyDataTimeSpan => DateTime.Now - ProcessStartTime;

        /// <summary>
        /// The result code of the last clone the helper finished.
        /// </summary>
        private int ErrorCodeMsg => (int)LibHelper.LogInfoLib.LastErrorCode;

        private bool IsNetForbidden => !NetworkInterface.GetIsNetworkAvailable();

        /// <summary>
        /// The names of the partition types in the current language.
        /// </summary>
        private List<(string LanguageContentKey, string CurrentLanguageContent)> ElToBLAdvice =>
            Enum.GetNames(typeof(PartitionType)).Select(e => (e, GetLanguageValue(e))).ToList();

        /// <summary>
        /// Whether the target partition is cloned whole (an existing partition) rather than into
        /// free space.
        /// </summary>
        private Dictionary<string, bool> IsFullCloneInfo => new Dictionary<string, bool>
        {
            [TargetPartitionInfo?.Uuid ?? string.Empty] = TargetPartitionInfo != null && !TargetPartitionInfo.IsAllocatableSpace
        };

        /// <summary>
        /// Goes on to the next step: from the source to the target, from the target to the clone
        /// (after the user confirms), and after a finished or failed clone back to the start.
        /// </summary>
        private void OnGoTo()
        {
            switch (ViewType)
            {
                case PartitionCloneViewType.SourceDiskSelectView:
                    OnViewSwitch(new ViewSwitchInfo { PageState = PageState.Current });
                    break;
                case PartitionCloneViewType.TargetDiskSelectView:
                    OnViewSwitch(new ViewSwitchInfo { PageState = PageState.Finish });
                    break;
                default:
                    CurrentOperateType = OperateType.CloneDiskOrPartition;
                    OnPageLoaded();
                    break;
            }
        }

        /// <summary>
        /// Leaving the page while the clone runs (stop, back) stops the clone in the helper.
        /// </summary>
        protected override void OnPageUnLoaded()
        {
            base.OnPageUnLoaded();
            if (IsProgressing)
            {
                Log.LogInstance.Info("Partition clone stopped on leaving the page");
                _ = NamedPipeClientQuery.Instance.StopClone();
            }
        }

        private void ReportUsedInfoTask()
        {
            Log.LogInstance.Info("Clone partition page opened ({0})", IsOsGPT ? "UEFI" : "BIOS");
        }

        private string GetLanguageValue(string key)
        {
            return GetLocalization(key);
        }

        private string GetLanguageValue(string key, string value)
        {
            return string.Format(GetLocalization(key) + " {0}", value);
        }

        /// <summary>
        /// Shows the message of the kind; starting the clone and leaving the clone view ask OK or
        /// Cancel, the others only tell.
        /// </summary>
        private MessageBoxResult ShowMsgBox(MsgType msgType)
        {
            bool ask = msgType == MsgType.CloneDataCliked || msgType == MsgType.BackMainPageFromCloneView;
            bool ok = AppMessageBox.Instance.ShowMsgBox(GetLanguageValue("SystemTips"), GetLanguageValue(msgType.ToString()), ask ? MsgType.Confirm : MsgType.MT_WARN_OK);
            return ok ? MessageBoxResult.OK : MessageBoxResult.Cancel;
        }

        private void HideFloatWindow()
        {
            FloatWindow.FloatWindowDestory();
        }

        /// <summary>
        /// The side bar of the main window, with its entries for the partition operations.
        /// </summary>
        private SideBarInfo ShowInSideBar()
        {
            return sideBar;
        }

        private readonly SideBarInfo sideBar = new SideBarInfo();

        private bool IsContainedApplePar()
        {
            return IsContainedApplePar(DiskInfoCollection);
        }

        /// <summary>
        /// True when one of the disks holds a partition of a Mac (HFS or APFS), which Windows
        /// cannot read.
        /// </summary>
        private bool IsContainedApplePar(IEnumerable<DiskInfo> disks)
        {
            return (disks ?? Enumerable.Empty<DiskInfo>()).SelectMany(d => d.Partitions).Any(p => p.System_type == FileSystemType.UnKnown
                && p.Name != null && (p.Name.Contains("HFS", StringComparison.OrdinalIgnoreCase) || p.Name.Contains("APFS", StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>
        /// Points the chosen disks and partitions at the disks as read now; true while the target
        /// partition is still there.
        /// </summary>
        private bool SourceTargetDiskInfo()
        {
            SourcePartitionDiskInfo = FindDisk(SourcePartitionDiskInfo);
            TargetPartitionDiskInfo = FindDisk(TargetPartitionDiskInfo);
            SourcePartitionInfo = FindPartition(SourcePartitionDiskInfo, SourcePartitionInfo);
            TargetPartitionInfo = FindPartition(TargetPartitionDiskInfo, TargetPartitionInfo);
            CloneSourcePartition = FindPartition(SourcePartitionDiskInfo, CloneSourcePartition);
            CloneTargetPartition = FindPartition(TargetPartitionDiskInfo, CloneTargetPartition);
            return TargetPartitionInfo != null;
        }

        private static DiskInfo FindDisk(DiskInfo disk)
        {
            return disk == null ? null : DataBaseHelper.GetInfo<DiskInfo>(d => d.Index == disk.Index);
        }

        private static PartitionInfo FindPartition(DiskInfo disk, PartitionInfo partition)
        {
            return disk == null || partition == null ? null : disk.Partitions.FirstOrDefault(p => p.Disk_offset == partition.Disk_offset);
        }

        /// <summary>
        /// Lists the disks for the partition clone.
        /// </summary>
        private void ShowItemsSourceToView(UpdatePartInfoMode mode)
        {
            DiskInfoCollection = DataBaseHelper.GetDiskInfoCollection(IsOsGPT, mode);
        }

        /// <summary>
        /// Shows the disk of the step's side (the source for the source step, the target for the
        /// target step) and, when the partition was picked on that side (the page then shows the
        /// other step) and lies on that disk, that partition as the one to clone from or to.
        /// </summary>
        private void ShowItemsSourceToView(PartitionCloneViewType view, DiskInfo otherDisk, PartitionInfo partition, DiskInfo disk)
        {
            PartitionInfo chosen = view != ViewType && disk != null && partition != null && disk.Partitions.Contains(partition) ? partition : null;
            if (view == PartitionCloneViewType.SourceDiskSelectView)
            {
                SourcePartitionDiskInfo = disk;
                SourcePartitionInfo = CloneSourcePartition = chosen ?? (disk == null ? null : SourcePartitionInfo);
                GlobalDataHelper.TempInfoEntity.FileSystemName = SourcePartitionInfo?.System_type.ToString();
            }
            else
            {
                TargetPartitionDiskInfo = disk;
                TargetPartitionInfo = CloneTargetPartition = chosen ?? (disk == null ? null : TargetPartitionInfo);
                GlobalDataHelper.TempInfoEntity.TargetDisk = disk;
                GlobalDataHelper.TempInfoEntity.PartitionInfo = TargetPartitionInfo;
            }
        }

        private void ReportUsedTotalMoteSteps(UsedTotalModuleType module, PartitionInfo source, PartitionInfo target)
        {
            Log.LogInstance.Info("{0}: {1} -> {2}", module, source?.Mount_point, target?.Mount_point);
        }

        /// <summary>
        /// The clone the partition helper is asked to run; the copy is timed from here.
        /// </summary>
        private PartitionCloneMsg CreateCloneProcessInfo(PartitionInfo source, PartitionInfo target, DriveLetterInfo letters)
        {
            ProcessStartTime = DateTime.Now;
            Log.LogInstance.Info("Free drive letters: {0}", string.Join(",", letters.CandidateLetter));
            return new PartitionCloneMsg
            {
                Source_disk_id = source.OwerDisk?.Device_id,
                Source_partition_id = source.Uuid,
                Source_start_offset = source.Disk_offset,
                Target_disk_id = target.OwerDisk?.Device_id,
                Target_partition_id = target.Uuid,
                Target_start_offset = target.Disk_offset,
                Target_part_length = target.Total_size,
                Is_exsiting = !target.IsAllocatableSpace,
                Is_mainpartition = target.DrivePartitionShortType == ShortPartitionType.Primary
            };
        }

        /// <summary>
        /// Going back from the clone's target or view leads to the home view; the clone's end is
        /// shown to the user.
        /// </summary>
        private void SendMsgFromHomePageToMainWindow(MsgType msgType)
        {
            switch (msgType)
            {
                case MsgType.BackMainPageFromCloneTargetPage:
                case MsgType.BackMainPageFromCloneView:
                case MsgType.BackFromExitAccoutPage:
                    Application.Current?.Dispatcher.Invoke(() => MainWindowVM.Instance?.GoHome());
                    break;
                case MsgType.CloneDataSuccess:
                case MsgType.CloneDataFail:
                    ShowMsgBox(msgType);
                    break;
                default:
                    Log.LogInstance.Info("Clone partition: {0}", msgType);
                    break;
            }
        }

        /// <summary>
        /// The account the clone ran under is gone: the user is told, then the page leaves.
        /// </summary>
        private void SendMsgFromHomePageToChangeUserInfoWindow(MsgType tip, MsgType next)
        {
            ShowMsgBox(tip);
            SendMsgFromHomePageToMainWindow(next);
        }

        /// <summary>
        /// The MB to copy for the byte range, and none copied yet.
        /// </summary>
        private void CalculateTotalByte(double startByte, double endByte)
        {
            Total = 0;
            Copy = (int)((endByte - startByte) / MB);
        }

        private static string GetTakeupTime(DateTime now, DateTime start)
        {
            return (now - start).ToString(@"hh\:mm\:ss");
        }

        /// <summary>
        /// Shows the step on the main window's title; false when there is no main window.
        /// </summary>
        private bool ChangeWindowStyle()
        {
            Window window = Application.Current?.MainWindow;
            if (window == null)
            {
                return false;
            }
            window.Dispatcher.Invoke(() => window.Title = TaskBarHintString ?? window.Title);
            return true;
        }

        private void OnUpdateDiskAndPart()
        {
            HardwareHelper.RefreshHardware();
        }

        /// <summary>
        /// The confirmation of a finished clone that lists both partitions.
        /// </summary>
        private void AdvanceCerification(List<MacInof> partitions, MsgType msgType)
        {
            Log.LogInstance.Info("{0}: {1}", msgType, string.Join("; ", partitions.Select(p => $"{p.MacName} {p.LenName} {p.SerialNumber}")));
        }

        private string CreateFileSystemFormat()
        {
            return $"{CloneSourcePartition?.System_type} -> {CloneTargetPartition?.System_type}";
        }

        /// <summary>
        /// The clone succeeded when the helper's end message says so; the progress then reads full.
        /// </summary>
        private bool IsSuccClone(string message, PartitionInfo source, PartitionInfo target)
        {
            bool done = message == CloneLibClient.Succeeded;
            if (done)
            {
                Progress = 100;
            }
            return done;
        }

        /// <summary>
        /// Reads the clone's progress once more.
        /// </summary>
        private void Read()
        {
            UpdateprogressInfo(LibHelper.LogInfoLib.ReadProgress().Data.JsonStringToEntity<CloneProgressInfo>());
        }

        /// <summary>
        /// Shows the end of the clone on the progress view; a failed clone can be tried again.
        /// </summary>
        private void ShowFinishProcess(ProcessInfo processInfo)
        {
            ViewType = PartitionCloneViewType.ProcessShowView;
            CurrentOperateType = FailReslut == ErrorCode.Success ? OperateType.Completed : OperateType.Error;
            Log.LogInstance.Info("Partition clone ended: {0} ({1} -> {2})", FailReslut, processInfo.StartInfo.Source_partition_id, processInfo.StartInfo.Target_partition_id);
        }

        /// <summary>
        /// The partition to clone, and where the clone writes it.
        /// </summary>
        public class SelectEntityInfo
        {
            public string DestPath { get; set; }
        }

        private class ValidateServiceInfo
        {
            /// <summary>
            /// The largest partition an MBR table addresses (2 TB), in MB.
            /// </summary>
            public double MaxPanelSize => GlobalConst.MAX_MBR_DISK_SIZE_2TB / MB;
        }

        public class SideBarInfo
        {
            public SideBarItem EditPart { get; } = new SideBarItem();
        }

        public class SideBarItem : TS.MvvmLight.BindBase
        {
            private bool isHighlighted;

            public bool IsHighlighted
            {
                get { return isHighlighted; }
                set { SetProperty(ref isHighlighted, value); }
            }

            /// <summary>
            /// Highlights the entry.
            /// </summary>
            public void HL()
            {
                IsHighlighted = true;
            }
        }
    }
}
