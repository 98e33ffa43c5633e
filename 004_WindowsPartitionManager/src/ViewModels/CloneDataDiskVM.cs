/*
 * Drives a disk-clone page: it builds the lists of candidate source and target disks, tracks which
 * pair is chosen, starts the clone and any boot repair through CallLib, and turns the
 * CloneProgressInfo reports it receives into progress, speed, status and stored recovery flags.
 * OnPageLoaded fills SourceDiskInfos once and then calls OnDiskSelected, which rebuilds
 * TargetDiskInfos, the selection marks, the CanConvert flags and the partition lists for both
 * sides. Source and target selection run through OnSourceDiskSelected and OnTargetDiskSelected,
 * and StartCloneDisk then either starts a fresh clone or resumes from a flag stored under a key
 * built from the target disk number. UpdateprogressInfo reads and writes those same keys so that
 * StartCloneDisk, OnRepairBoot and the report cases agree on how far a clone or repair got.
 * ShowCloneFailOrFinish sends the final state back to CallLib.
 */
using BugSplatDotNet;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceProcess;
using WindowsPartitionManager.Dialogs;
using WindowsPartitionManager.Helper;
using CloneProgressInfo = WindowsPartitionManager.Helper.CloneProgressInfo;
using WindowsPartitionManager.Libraries;
using WindowsPartitionManager.Models;
using System.Linq;
using Clipboard = System.Windows.Clipboard;
using Application = System.Windows.Application;
using System.Windows;
using System.Windows.Controls;
using Microsoft.VisualBasic.FileIO;
using System.Windows.Forms;
using Key = System.Windows.Input.Key;
using DriveInfo = System.IO.DriveInfo;
using Panuon.WPF.UI;
using TS.MvvmLight.Command;
using System.Text.RegularExpressions;

namespace WindowsPartitionManager.ViewModels
{
    public partial class CloneDataDiskVM : PageVMBase
    {
        private DateTime _lastProgressTime;
        private Dictionary<long, string> _speedRecords;
        private string _lastCloneLetter;
        private string _lastSpeedText;
        private int _progressCount;
        private long _lastCopiedSize;
        private int _retryCount;
        private bool _isProgressStarted;
        private bool _isSpeedReset;
        private int _speedSampleCount;
        private long _totalCopiedSize;
        private long _elapsedMilliseconds;

        /// <summary>
        /// Partitions of the chosen source (Front) and target (Back) disk, leaving out any
        /// partition mounted at X, R or W. OnDiskSelected refills both lists and clears a list
        /// whenever its disk is deselected. UpdateprogressInfo can also refill FrontUnlocatePart
        /// from the target disk when no target is selected.
        /// </summary>
        public List<PartitionInfo> FrontUnlocatePart = new List<PartitionInfo>();
        public List<PartitionInfo> BackUnlocatePart = new List<PartitionInfo>();

        private ViewSwitchInfo _viewSwitchInfo;

        /// <summary>
        /// Sums of Total_size over FrontUnlocatePart and BackUnlocatePart. OnDiskSelected
        /// recomputes them on every pass and sets each to 0 when its side has no disk.
        /// </summary>
        public double FrontTotalSize { get; set; }
        public double BackTotalSize { get; set; }

        private bool IsSourceSelectEnable { get; set; }
        private bool IsTargetSelectEnable { get; set; }
        private bool IsCloneStarted { get; set; }

        /// <summary>
        /// 跳转
        /// </summary>
        public DelegateCommand ExecuteGoTo => new DelegateCommand(OnGoTo);
        /// <summary>
        /// 返回
        /// </summary>
        public DelegateCommand ExecuteBack => new DelegateCommand(OnBack);
        /// <summary>
        /// 停止迁移
        /// </summary>
        public DelegateCommand ExecuteStopMigrate => new DelegateCommand(OnStopClone);
        /// <summary>
        /// 选择磁盘
        /// </summary>
        public DelegateCommand<object> ExecuteSelectSource => new DelegateCommand<object>(OnSourceDiskSelected);
        /// <summary>
        /// Each command getter here is expression-bodied, so a new command object is built on every
        /// read. The parameter is later cast to DiskInfo, so any other object type makes the
        /// handler throw.
        /// </summary>
        public DelegateCommand<object> ExecuteSelectTarget => new DelegateCommand<object>(OnTargetDiskSelected);
        /// <summary>
        /// 修复引导分区
        /// </summary>
        public DelegateCommand ExecuteRepairBoot => new DelegateCommand(OnRepairBoot);
        /// <summary>
        /// 下载视频教程
        /// </summary>
        public DelegateCommand ExecuteVideo => new DelegateCommand(OnVideo);
        /// <summary>
        /// 排除空间
        /// </summary>
        public DelegateCommand<object> ExecuteExceptPartitionSelected => new DelegateCommand<object>(OnExceptPartitionSelected);
        /// <summary>
        /// 完成调整
        /// </summary>
        public DelegateCommand ExecuteSpaceAdjustCompleted => new DelegateCommand(OnSpaceAdjustCompleted);
        /// <summary>
        /// 选择目标磁盘
        /// </summary>
        public DelegateCommand<System.Windows.Controls.SelectionChangedEventArgs> ExcuteTargetSelected => new DelegateCommand<System.Windows.Controls.SelectionChangedEventArgs>(OnTargetSelected);
        /// <summary>
        /// 页面类型
        /// </summary>  
        public DiskCloneViewType ViewType { get; set; }
        /// <summary>
        /// 操作类型
        /// </summary>
        public DiskCloneOperateType CloneOperateType { get; set; }
        /// <summary>
        /// 磁盘列表
        /// </summary>
        public ObservableCollection<DiskInfo> DiskInfoCollection { get; set; } = new ObservableCollection<DiskInfo>(DiskDataService.Instance.DiskCollection);
        /// <summary>
        /// 选择的源磁盘
        /// </summary>
        public DiskInfo SourceDiskInfo { get; set; }


        /// <summary>
        /// Filled only on the first OnPageLoaded in which it is empty, from new DiskInfo objects
        /// made from every disk that IsConditionMet accepts. Later loads keep it as it is, and
        /// OnDiskSelected replaces it with new collections that hold the same items.
        /// </summary>
        public ObservableCollection<DiskInfo> SourceDiskInfos { get; set; } = new ObservableCollection<DiskInfo>();

        /// <summary>
        /// 选择的目标磁盘
        /// </summary>
        public DiskInfo TargetDiskInfo { get; set; }

        /// <summary>
        /// Rebuilt from SourceDiskInfos whenever it is empty. Because Where returns the same
        /// references, the two lists then share DiskInfo objects, so CurrentStateType and
        /// CanConvert set through one list also show in the other.
        /// </summary>
        public ObservableCollection<DiskInfo> TargetDiskInfos { get; set; } = new ObservableCollection<DiskInfo>();

        /// <summary>
        /// Set together by OnExceptPartitionSelected. ExceptSelectPartition is the partition handed
        /// to CloneSpaceVM for a disk-to-disk resize, and ExceptDiskInfo holds only the rebuilt
        /// partition and its allocable letters.
        /// </summary>
        public DiskInfo ExceptDiskInfo { get; set; }
        public PartitionInfo ExceptSelectPartition { get; set; }



        /// <summary>
        /// 失败原因
        /// </summary>
        public ErrorCode FailReslut { get; set; }
        /// <summary>
        /// 是否克隆成功
        /// </summary>
        public bool IsCloneSuccess { get; set; }
        /// <summary>
        /// 迁移是否成功
        /// </summary>
        public bool IsOSCloneDisk { get; set; }
        /// <summary>
        /// 正在克隆号
        /// </summary>
        public string CurrCloneLetter { get; set; }

        /// <summary>
        /// 正在扩展盘
        /// </summary>
        public bool IsPartitionExing { get; set; }

        /// <summary>
        /// Migrate_TotalSize scales the reported percentage into a copied amount in
        /// UpdateprogressInfo and is sent as TotalProcessSize by ShowCloneFailOrFinish.
        /// Migrate_CopySize holds that scaled amount and is reset to 0 near the end of a copy.
        /// </summary>
        public int Migrate_CopySize { get; set; }
        public int Migrate_TotalSize { get; set; }

        /// <summary>
        /// Speed text shown during copying: a formatted size followed by a localized suffix. It is
        /// emptied whenever a clone completes.
        /// </summary>
        public string MigratingSpeed { get; set; }

        private double progress;
        /// <summary>
        /// Progress raises change notification on every set, even when the value is the same.
        /// CloneStatus below does the same.
        /// </summary>
        public double Progress { get => progress; set { progress = value; RaisePropertyChanged(nameof(Progress)); } }

        /// <summary>
        /// 是否要修复引导分区
        /// </summary>
        public bool IsNeedRepairBoot { get; set; }

        /// <summary>
        /// Disk used for boot repair. NeedRepairBootPop and the Linux path of OnRepairBoot store it
        /// as DiskDataService's CloneOperatingTargetDisk, and RepairMBR receives its Column1Text.
        /// </summary>
        public DiskInfo CloneTargetDisk { get; set; }
        /// <summary>
        /// 指向源磁盘序号属性
        /// </summary>
        public int SourceDiskIndex { get; set; }


        /// <summary>
        /// CloneStatus moves through NONE, Cloning, COMPLETE and Clone_End, then RepairBootIng,
        /// RepairBootComplete or RepairBootError, or IsCancel. StartCloneDisk, OnStopClone and
        /// OnRepairBoot each branch on its current value.
        /// </summary>
        private CloneStep cloneStatus;
        /// <summary>
        /// 迁移状态
        /// </summary>
        public CloneStep CloneStatus { get => cloneStatus; set { cloneStatus = value; RaisePropertyChanged(nameof(CloneStatus)); } }

        /// <summary>
        /// 是不是大盘到小盘
        /// </summary>
        public bool IsLargeToSmall { get; set; }
        /// <summary>
        /// 是否需要压缩
        /// </summary>
        public bool IsCompress { get; set; }
        /// <summary>
        /// Gate for OnDiskSelected and OnBackToMain: both return at once while it is false.
        /// InitData sets it to false, and OnPageLoaded sets it back to true straight after calling
        /// InitData.
        /// </summary>
        public bool IsRefreshing { get; set; }

        /// <summary>
        /// Formatted into ExceptDiskInfo.DiskMemo when a partition is picked for exclusion.
        /// </summary>
        public double SelectPartSize { get; set; }

        public string SystemVersion { get; set; }
        public System.Windows.Visibility IsShowDroptoSystemMigrate { get; set; }
        /// <summary>
        /// 初始化
        /// </summary>
        public CloneDataDiskVM()
        {
            var position = 0;
            if (null != DiskInfoCollection && 0 != DiskInfoCollection.Count)
            {
                // Field initializers run before this body, so DiskInfoCollection already holds the
                // service's disks. Only disks whose Column1Text is exactly "0" (CompareTo returns
                // 0) are numbered, as 0, 1, 2 in collection order.
                foreach (var item in from item in DiskInfoCollection
                                     where 0 == item.Column1Text.CompareTo("0")
                                     select item)
                {
                    item.DiskOrderNum = position;
                    position++;
                }
            }
        }
        /// <summary>
        /// Resets the page's selection state. OnPageLoaded calls it and then turns refreshing back
        /// on; OnBack calls it before returning to the selection view.
        /// </summary>
        private void InitData()
        {
            SourceDiskInfo = null;
            FrontUnlocatePart.Clear();
            TargetDiskInfo = null;
            BackUnlocatePart.Clear();

            //停止刷新
            IsRefreshing = false;

            // On MBR and GPT source disks, every partition that is not EFI has IsSuppertRepairBoot
            // cleared. Disks with any other table type and EFI partitions keep their current
            // value.
            foreach (var item in SourceDiskInfos.Where(item => item.Dpt_type == PartitionTableType.MBR || item.Dpt_type == PartitionTableType.GPT).SelectMany(
                            item => item.Partitions.Where(item => item.Partition_type != PartitionType.EFI)))
            {
                item.IsSuppertRepairBoot = false;
            }
        }

        /// <summary>
        /// 启动刷新
        /// </summary>
        protected override void OnPageLoaded()
        {
            // The order matters here: InitData sets IsRefreshing to false, so it must be set back
            // to true before the OnDiskSelected call at the end, or that call returns without
            // doing anything.
            CloneStatus = CloneStep.NONE;

            InitData();


            IsRefreshing = true;

            // Reads the disks only if none are loaded yet, then takes a fresh copy of the
            // service's disk collection. With no disks the method returns early, and IsRefreshing
            // stays true.
            HardwareHelper.ReadDisksIfNone();
            DiskInfoCollection = new ObservableCollection<DiskInfo>(DiskDataService.Instance.DiskCollection);
            if (DiskInfoCollection.Count == 0)
            {
                return;
            }

            IsCloneSuccess = false;
            // SourceDiskInfos is built only on the first load. On later loads the existing list is
            // kept and TargetDiskInfos is emptied, so that OnDiskSelected rebuilds the targets
            // from it.
            if (0 == SourceDiskInfos.Count)
            {
                try
                {
                    // Column1Text is ordered as a string, so disk "10" comes before disk "2". Each
                    // qualifying disk is added as a new DiskInfo made from the collection item.
                    foreach (var item in DiskInfoCollection.Where(item => IsConditionMet(item)).OrderBy(item => item.Column1Text))
                    {
                        DiskInfo diskInfo = new DiskInfo(item);
                        SourceDiskInfos.Add(diskInfo);
                    }


                    // First throws when no source disk's number equals SystemDiskIndex. That
                    // exception, like any other exception in this block, is handled by the catch
                    // below.
                    if (SystemDiskIndex != -1)
                    {
                        SourceDiskInfo = SourceDiskInfos.First(d => d.Column1Text.ToInt32() == SystemDiskIndex);
                    }
                }
                catch (Exception ex)
                {
                    // On failure the error is logged, StopCloning is queued, the current state is
                    // reported through ShowCloneFailOrFinish and the back button is enabled. The
                    // method then returns before OnDiskSelected, so no selection marks are
                    // rebuilt.
                    NLogHelper.cloningFileLogger.Error(ex.ToString());
                    StaticValue.StateSwitchInfo.Add(SwitchType.StopCloning);
                    ShowCloneFailOrFinish();
                    BackBtnIsEnable = true;
                    return;
                }
            }
            else
            {
                if (0 != TargetDiskInfos.Count)
                {
                    TargetDiskInfos.Clear();
                }
            }

            // A null argument means no disk was clicked, so OnDiskSelected only rebuilds the lists
            // and marks and toggles nothing.
            OnDiskSelected(null);

        }

        /// <summary>
        /// A disk qualifies as soon as one partition passes every check below. A disk with no
        /// partitions, or whose table type is neither GPT nor MBR, returns false, because the
        /// table-type test runs inside the loop as the last check for each partition.
        /// </summary>
        private bool IsConditionMet(DiskInfo item)
        {
            // Both letters are fetched again on each call, once per disk checked.
            string SystemDiskLettter = DiskPanelService.Instance.GetSystemDiskLetter();
            string SystemPartitionLetter = DiskPanelService.Instance.GetSystemPartitionLetter();

            foreach (var part in item.Partitions)
            {
                if (part.Mount_point == DiskPadConst.DriverReserveCharacter)
                {
                    continue;
                }
                if (0 == string.Compare(part.Name, DiskPadConst.RecyclePartitionName, true))
                {
                    continue;
                }
                // The first comparison is case-sensitive and the second ignores case. A partition
                // on the system disk letter is skipped only when that letter differs from the
                // system partition letter. For example, if both letters are "C", a partition at
                // "C" is kept.
                if (part.Mount_point == SystemDiskLettter && 0 != string.Compare(part.Mount_point, SystemPartitionLetter, true))
                {
                    continue;
                }
                if (part.Total_size < PartitionConstant.PartMinSize)
                {
                    continue;
                }
                if (part.CurrentState == PartState.TEMP)
                {
                    continue;
                }

                // A SYS-state partition counts only when it is a VHD partition with IsWinPE set;
                // every other SYS partition is skipped.
                if (part.CurrentState == PartState.SYS)
                {
                    bool isVHD = PartCommonUtils.IsVHDPart(part);
                    if (isVHD)
                    {
                        if (!part.IsWinPE)
                        {
                            continue;
                        }
                    }
                    else
                    {
                        continue;
                    }
                }

                if (item.Dpt_type != PartitionTableType.GPT && item.Dpt_type != PartitionTableType.MBR)
                {
                    continue;
                }

                // Reaching this line means this partition passed every filter, which is enough to
                // accept the whole disk.
                return true;
            }

            return false;
        }

        /// <summary>
        /// 设备信息更新
        /// </summary>
        protected override void OnUpdateDiskInfo()
        {
        }

        #region 设备选择事件
        /// <summary>
        /// 磁盘选择
        /// </summary>
        protected override void OnDiskSelected(object obj)
        {
            // Nothing is rebuilt until OnPageLoaded has set IsRefreshing, so calls that arrive
            // before the page is ready are ignored.
            if (IsRefreshing == false)
            {
                return;
            }

            // For OS-to-disk, the source list drops the disk whose DiskOrderNum equals the
            // service's disk count minus one (with 3 disks, DiskOrderNum 2). Every disk becomes a
            // target, and no selection marks or CanConvert flags are set.
            if (ViewType == DiskCloneViewType.OS_TO_DISK)
            {

                SourceDiskInfos = new ObservableCollection<DiskInfo>(
                    SourceDiskInfos.Where(item => item.DiskOrderNum != DiskDataService.Instance.DiskCollection.Count - 1));
                TargetDiskInfos = new ObservableCollection<DiskInfo>(DiskInfoCollection.ToArray());

                return;
            }

            // Clicking the disk that is already the source or the target clears that side and its
            // partition list. The lines below may then pick a new target automatically.
            DiskInfo info = (DiskInfo)obj;
            if (null != info)
            {
                if (info == SourceDiskInfo)
                {
                    SourceDiskInfo = null;
                    FrontUnlocatePart.Clear();
                }
                else if (info == TargetDiskInfo)
                {
                    TargetDiskInfo = null;
                    BackUnlocatePart.Clear();
                }
            }



            // Targets are rebuilt only when the list is empty. IsConditionMet runs again on the
            // source entries, which had already passed it when SourceDiskInfos was built.
            if (0 == TargetDiskInfos.Count)
            {
                TargetDiskInfos = new ObservableCollection<DiskInfo>(SourceDiskInfos.Where(item => IsConditionMet(item)));
            }


            if (TargetDiskInfos != null)
            {
                // Selects the last target marked CanConvert, replacing any earlier choice. This
                // runs before the CanConvert flags are recomputed below, so it sees the values
                // left by the previous call.
                var t0 = TargetDiskInfos.ToList().FindLast(d => d.CanConvert == true);
                if (t0 != null)
                {
                    TargetDiskInfo = t0;
                }
                else
                {
                    TargetDiskInfo = null;
                    BackUnlocatePart.Clear();
                }
            }
            else
            {
                TargetDiskInfo = null;
                FrontUnlocatePart.Clear();
                BackUnlocatePart.Clear();
            }



            // Every disk is first reset to "other". Then MBR and GPT disks get the arrow_3 icon
            // and CanConvert true, and every other disk gets the plain arrow icon and CanConvert
            // false.
            SourceDiskInfos.ForEach(item => item.CurrentStateType = DiskStateType.other);
            TargetDiskInfos.ForEach(item => item.CurrentStateType = DiskStateType.other);

            SourceDiskInfos.Where(item => item.Dpt_type != PartitionTableType.MBR && item.Dpt_type != PartitionTableType.GPT).ForEach(item => item.Column4Icon = "/Images/driverinfo/panel/arrow.png");
            SourceDiskInfos.Where(item => item.Dpt_type != PartitionTableType.MBR && item.Dpt_type != PartitionTableType.GPT).ForEach(item => item.CanConvert = false);
            SourceDiskInfos.Where(item => item.Dpt_type == PartitionTableType.MBR || item.Dpt_type == PartitionTableType.GPT).ForEach(item => item.Column4Icon = "/Images/driverinfo/panel/arrow_3.png");
            SourceDiskInfos.Where(item => item.Dpt_type == PartitionTableType.MBR || item.Dpt_type == PartitionTableType.GPT).ForEach(item => item.CanConvert = true);


            TargetDiskInfos.Where(item => item.Dpt_type != PartitionTableType.MBR && item.Dpt_type != PartitionTableType.GPT).ForEach(item => item.Column4Icon = "/Images/driverinfo/panel/arrow.png");
            TargetDiskInfos.Where(item => item.Dpt_type != PartitionTableType.MBR && item.Dpt_type != PartitionTableType.GPT).ForEach(item => item.CanConvert = false);
            TargetDiskInfos.Where(item => item.Dpt_type == PartitionTableType.MBR || item.Dpt_type == PartitionTableType.GPT).ForEach(item => item.Column4Icon = "/Images/driverinfo/panel/arrow_3.png");
            TargetDiskInfos.Where(item => item.Dpt_type == PartitionTableType.MBR || item.Dpt_type == PartitionTableType.GPT).ForEach(item => item.CanConvert = true);


            // The source is matched in the list by Column1Text, and both that list item and
            // SourceDiskInfo are marked as source, because the two may be different objects. The
            // repeated lines apply the same table-type rule as above.
            if (SourceDiskInfo != null)
            {
                var source = SourceDiskInfo;
                var findDisk = SourceDiskInfos.ToList().Find(d => d.Column1Text == source.Column1Text);
                if (findDisk != null)
                {
                    SourceDiskInfo.CurrentStateType = DiskStateType.source;
                    findDisk.CurrentStateType = DiskStateType.source;
                    SourceDiskInfos.Where(item => item.Dpt_type != PartitionTableType.MBR && item.Dpt_type != PartitionTableType.GPT).ForEach(item => item.Column4Icon = "/Images/driverinfo/panel/arrow.png");
                    SourceDiskInfos.Where(item => item.Dpt_type != PartitionTableType.MBR && item.Dpt_type != PartitionTableType.GPT).ForEach(item => item.CanConvert = false);
                    SourceDiskInfos.Where(item => item.Dpt_type == PartitionTableType.MBR || item.Dpt_type == PartitionTableType.GPT).ForEach(item => item.CanConvert = true);
                    SourceDiskInfos.Where(item => item.Dpt_type != PartitionTableType.MBR && item.Dpt_type != PartitionTableType.GPT).ForEach(item => item.CanConvert = false);
                    SourceDiskInfos.Where(item => item.Dpt_type == PartitionTableType.MBR || item.Dpt_type == PartitionTableType.GPT).ForEach(item => item.Column4Icon = "/Images/driverinfo/panel/arrow_3.png");
                }

                // The partition list and total size are rebuilt from the selected source, skipping
                // partitions mounted at X, R or W. The target block below does the same for
                // BackUnlocatePart.
                FrontUnlocatePart.Clear();
                foreach (var part in SourceDiskInfo.Partitions.Where(part =>
                        part.Mount_point != "X" && part.Mount_point != "R" && part.Mount_point != "W"))
                {
                    FrontUnlocatePart.Add(part);
                }


                FrontTotalSize = FrontUnlocatePart.ToList().Sum(item => item.Total_size);
            }
            else
            {
                FrontUnlocatePart.Clear();
                FrontTotalSize = 0;
            }

            if (TargetDiskInfo != null)
            {
                var target = TargetDiskInfo;
                var findDisk = TargetDiskInfos.ToList().Find(d => d.Column1Text == target.Column1Text);
                if (findDisk != null)
                {
                    findDisk.CurrentStateType = DiskStateType.target;
                    TargetDiskInfo.CurrentStateType = DiskStateType.target;
                    TargetDiskInfos.Where(item => item.Dpt_type != PartitionTableType.MBR && item.Dpt_type != PartitionTableType.GPT).ForEach(item => item.Column4Icon = "/Images/driverinfo/panel/arrow.png");
                    TargetDiskInfos.Where(item => item.Dpt_type != PartitionTableType.MBR && item.Dpt_type != PartitionTableType.GPT).ForEach(item => item.CanConvert = false);
                    TargetDiskInfos.Where(item => item.Dpt_type == PartitionTableType.MBR || item.Dpt_type == PartitionTableType.GPT).ForEach(item => item.Column4Icon = "/Images/driverinfo/panel/arrow_3.png");
                    TargetDiskInfos.Where(item => item.Dpt_type != PartitionTableType.MBR && item.Dpt_type != PartitionTableType.GPT).ForEach(item => item.CanConvert = false);
                    TargetDiskInfos.Where(item => item.Dpt_type == PartitionTableType.MBR || item.Dpt_type == PartitionTableType.GPT).ForEach(item => item.CanConvert = true);
                }

                BackUnlocatePart.Clear();
                foreach (var part in TargetDiskInfo.Partitions.Where(part =>
                        part.Mount_point != "X" && part.Mount_point != "R" && part.Mount_point != "W"))
                {
                    BackUnlocatePart.Add(part);
                }
                BackTotalSize = BackUnlocatePart.ToList().Sum(item => item.Total_size);
            }
            else
            {
                BackUnlocatePart.Clear();
                BackTotalSize = 0;
            }
            try
            {
                // CmpDiskCMparts runs on each source disk with the selected source, which may be
                // null. An exception from any item ends the loop for the items after it and is
                // ignored.
                SourceDiskInfos.ForEach(item => item.CmpDiskCMparts(SourceDiskInfo));
            }
            catch (Exception ex)
            {
            }
            // Both properties are replaced with new collections that hold the same DiskInfo items;
            // the steps below work on these new instances.
            SourceDiskInfos = new ObservableCollection<DiskInfo>(SourceDiskInfos);
            TargetDiskInfos = new ObservableCollection<DiskInfo>(TargetDiskInfos);
            var sor = SourceDiskInfos;
            // Disks found in the service's DynamicDisk list by Column1Text are shown as unselected
            // with the plain arrow icon. SourceDiskInfo itself is left set, and CanConvert is not
            // changed.
            foreach (var item in sor)
            {
                if (DiskDataService.Instance.DynamicDisk.Any(d => d.Column1Text == item.Column1Text))
                {
                    item.CurrentStateType = DiskStateType.other;
                    item.Column4Icon = "/Images/driverinfo/panel/arrow.png";
                }
            }
            // If the marked target is a dynamic disk, it is unmarked and the target selection and
            // its partition list are dropped.
            if (TargetDiskInfos.Any(item => item.CurrentStateType == DiskStateType.target))
            {
                var d = TargetDiskInfos.First(item => item.CurrentStateType == DiskStateType.target);
                if (DiskDataService.Instance.DynamicDisk.Any(d1 => d1.Column1Text == d.Column1Text))
                {
                    d.CurrentStateType = DiskStateType.other;
                    d.Column4Icon = "/Images/driverinfo/panel/arrow.png";
                    TargetDiskInfo = null;
                    BackUnlocatePart.Clear();
                }
            }

            // With a single target there is no second disk to restrict. The Find returns null when
            // that one disk is the target, and the method returns before the source list is
            // handled.
            if (TargetDiskInfos.Count == 1)
            {
                if (TargetDiskInfos.Any(item => item.CurrentStateType == DiskStateType.target))
                {
                    var other = TargetDiskInfos.ToList().Find(item => item.CurrentStateType == DiskStateType.other);
                    if (other != null)
                    {
                        other.CanConvert = false;
                    }
                }
                    
                
                return;
            }
            else if (TargetDiskInfos.Count == 2)
            {
                // With two targets and one marked, the other disk loses CanConvert. Last throws if
                // no item is still "other", for example when the second disk is marked as source
                // through a shared object.
                if (TargetDiskInfos.Any(item => item.CurrentStateType == DiskStateType.target))
                {
                    TargetDiskInfos.Last(item => item.CurrentStateType == DiskStateType.other).CanConvert = false;
                }
            }
            else if (TargetDiskInfos.Count >= 3)
            {
                // With three or more targets, only the last unselected disk that is still
                // convertible loses CanConvert. For example, for [A other, B target, C other], C
                // becomes non-convertible and A stays convertible.
                var p0 = TargetDiskInfos.Where(item => item.CurrentStateType == DiskStateType.other).ToList();

                var p = p0.FindLast(d => d.CanConvert == true);
                if (p != null)
                {
                    p.CanConvert = false;
                }

            }

            // The source list follows the same rules as the target list above: nothing changes for
            // a single disk, the other disk loses CanConvert for two disks, and for three or more
            // the last convertible unselected disk loses it.
            if (SourceDiskInfos.Count == 1)
            {
                return;
            }
            else if (SourceDiskInfos.Count == 2)
            {
                if (SourceDiskInfos.Any(item => item.CurrentStateType == DiskStateType.source))
                {
                    SourceDiskInfos.Last(item => item.CurrentStateType == DiskStateType.other).CanConvert = false;
                }

                return;
            }
            else if (SourceDiskInfos.Count >= 3)
            {
                var p0 = SourceDiskInfos.Where(item => item.CurrentStateType == DiskStateType.other).ToList();

                var p = p0.FindLast(d => d.CanConvert == true);
                if (p != null)
                {
                    p.CanConvert = false;
                }

            }

        }



        /// <summary>
        /// 接口包装
        /// </summary>
        protected override void OnBackToMain(OperateType operateType)
        {
             // Like OnDiskSelected, this does nothing until the page has started refreshing.
             if (IsRefreshing == false)
            {
                return;
            }

            CheckPartitionExtenedState();

            // With exactly one source candidate, that disk is selected automatically and goes
            // through the normal source-selection path, including its convert prompt and logging.
            if (1 == SourceDiskInfos.Count)
            {
                SourceDiskInfo = SourceDiskInfos[0];
                OnSourceDiskSelected(SourceDiskInfo);
                return;
            }

            // When no target list exists yet, the source candidates are reused as targets; the new
            // collection holds the same DiskInfo objects.
            if (0 == TargetDiskInfos.Count)
            {
                TargetDiskInfos = new ObservableCollection<DiskInfo>(SourceDiskInfos);
            }
        }
        #endregion

        /// <summary>
        /// Builds a single-partition view of the target disk for the partition the user chose to
        /// exclude. TargetDiskInfo must be set, since its Column1Text is read throughout.
        /// </summary>
        private void OnExceptPartitionSelected(object obj)
        {
            var curPartitionInfo = (PartitionInfo)obj;
            ExceptSelectPartition = curPartitionInfo;

            // ExceptDiskInfo is made from the selected target, while the new partition is made
            // against the service's own record of that disk, found by matching Column1Text.
            ExceptDiskInfo = new DiskInfo(TargetDiskInfo);

            DiskInfo targetDiskInfo = new DiskInfo(DiskDataService.Instance.DiskCollection.Find(
                item => item.Column1Text == TargetDiskInfo.Column1Text));

            ExceptDiskInfo.DiskMemo = DataConvertService.Instance.PartClcSize2String(SelectPartSize);
            PartitionInfo newPartitionInfo = new PartitionInfo(curPartitionInfo, targetDiskInfo);

            // Letters that the rebuilt disk must not reuse: the chosen partition's letter, the new
            // partition's letter, the letters ExceptDiskInfo already held and every letter of a
            // partition flagged Extended. Only the first disk in the collection matching the
            // target number is used.
            List<string> excepntPartitionNames = new List<string>();
            foreach (var item in DiskInfoCollection)
            {
                if (item.Column1Text != TargetDiskInfo.Column1Text)
                {
                    continue;
                }
                excepntPartitionNames.Add(curPartitionInfo.Mount_point);
                excepntPartitionNames.Add(newPartitionInfo.Mount_point);
                excepntPartitionNames.AddRange(ExceptDiskInfo.AllocPartitionLetter);

                foreach (var part in item.Partitions)
                {
                    if (part.Partition_type.HasFlag(PartitionType.Extended))
                    {
                        excepntPartitionNames.Add(part.Mount_point);
                    }
                }
                // The old AllocPartitionLetter was added to the excluded names above before being
                // replaced here, so letters offered before are not offered again.
                ExceptDiskInfo.Partitions = new ObservableCollection<PartitionInfo> { newPartitionInfo };
                ExceptDiskInfo.AllocPartitionLetter = DiskDataService.Instance.GetAllocablePartitionLetter(excepntPartitionNames);
                break;
            }

            UserGuideFuncRefresh(UserGuideEnum.EXCEPT_PARTITION_STEP5, UserGuideEnum.BACK_TARGET_DISK_STEP12);
        }


        /// <summary>
        /// Hands out allocable letters across the target disks in list order. With no target disks
        /// nothing happens.
        /// </summary>
        private void GetUsedPartitionLetter(List<string> excepntPartitionNames)
        {
            if (TargetDiskInfos.Count == 0)
            {
                return;
            }

            TargetDiskInfos[0].AllocPartitionLetter = DiskDataService.Instance.GetAllocablePartitionLetter(excepntPartitionNames);

            // Each disk excludes the given names plus only the letters allocated to the disk just
            // before it. For example, with names {C}: disk 0 gets L0 = alloc({C}), disk 1 gets
            // alloc({C} ∪ L0) and disk 2 gets alloc({C} ∪ L1), so L0 is not excluded for disk 2
            // directly.
            for (int index = 1; index < TargetDiskInfos.Count; ++index)
            {
                var strs = excepntPartitionNames.Concat(TargetDiskInfos[index - 1].AllocPartitionLetter).ToList();
                TargetDiskInfos[index].AllocPartitionLetter = DiskDataService.Instance.GetAllocablePartitionLetter(strs);
            }
        }

        /// <summary>
        /// 调整跳转
        /// </summary>
        private void OnSpaceAdjustCompleted()
        {
            // The view model's operate type is set to disk-to-disk before branching. The branch
            // itself follows the shared CloneTypeVM instance, not this page's ViewType.
            CloneOperateType = DiskCloneOperateType.DISK_TO_DISK; // 分辨为磁盘到磁盘
            CheckPartitionExtenedState();

            var tmpDiskInfo = TargetDiskInfos.ToList().Find(item => item.Column1Text == TargetDiskInfo.Column1Text);

            var tmpPartitionInfo = tmpDiskInfo?.Partitions[0];


            // tmpPartitionInfo is the first partition of the target's list entry, or null when the
            // target is not in TargetDiskInfos. Partitions[0] throws if that entry has no
            // partitions. The new view gets only the target disk in its collection.
            if (CloneTypeVM.Instance.CloneType == DiskCloneViewType.OS_TO_DISK)
            {
                CloneSpaceVM spaceModel = new CloneSpaceVM(TargetDiskInfo.Partitions[0], SourceDiskInfo, tmpPartitionInfo)
                {
                    ViewType = DiskCloneViewType.OS_TO_DISK,
                    CloneOperateType = DiskCloneOperateType.OS_TO_DISK,
                    Host = _parent,
                    DiskInfoCollection = new ObservableCollection<DiskInfo>(TargetDiskInfos.Where(item => item.Column1Text == TargetDiskInfo.Column1Text))
                };
                _parent?.OnCustomWindowViewChanged(ViewWindowUtils.CLONE_SPACE_RESIZE, spaceModel);
                return;
            }
            // For disk-to-disk, the resize view starts from ExceptSelectPartition, so
            // OnExceptPartitionSelected must have run first. When _parent is null, no view is
            // shown.
            CloneSpaceVM spaceModel1 = new CloneSpaceVM(ExceptSelectPartition, SourceDiskInfo, tmpPartitionInfo)
            {
                ViewType = DiskCloneViewType.DISK_TO_DISK,
                CloneOperateType = DiskCloneOperateType.DISK_TO_DISK,
                Host = _parent,
                DiskInfoCollection = new ObservableCollection<DiskInfo>(TargetDiskInfos.Where(item => item.Column1Text == TargetDiskInfo.Column1Text))
            };
            _parent?.OnCustomWindowViewChanged(ViewWindowUtils.CLONE_SPACE_RESIZE, spaceModel1);
        }


        /// <summary>
        /// 开始克隆
        /// </summary>
        public void StartCloneDisk()
        {
            // Both disks must be chosen. Otherwise a localized message is shown and nothing else
            // changes.
            if (SourceDiskInfo == null || TargetDiskInfo == null)
            {
                HandyControl.Controls.MessageBox.Show(LanguageLoader.Instance.GetUiLangValue("Language", "PlsSelectSourceAndTargetDisk"));
                return;
            }
            if (CloneOperateType == DiskCloneOperateType.DISK_TO_DISK)
            {
                DiskDataService.Instance.CloneOperatingSourceDisk = SourceDiskInfo;
                DiskDataService.Instance.CloneOperatingTargetDisk = TargetDiskInfo;
            }
            else
            {
                DiskDataService.Instance.CloneOperatingSourceDisk = TargetDiskInfo;
                DiskDataService.Instance.CloneOperatingTargetDisk = SourceDiskInfo;
            }

            if (CloneOperateType == DiskCloneOperateType.DISK_TO_DISK)
            {
                DiskDataService.Instance.CloneOperatingSourceDisk = SourceDiskInfo;
                DiskDataService.Instance.CloneOperatingTargetDisk = TargetDiskInfo;
            }
            else
            {
                DiskDataService.Instance.CloneOperatingSourceDisk = SourceDiskInfo;
                DiskDataService.Instance.CloneOperatingTargetDisk = TargetDiskInfo;
            }

            // BasicInfo takes the source and target pair from DiskDataService after the
            // assignments above, together with the repair flag and the OS version text.
            BasicInfo info = new BasicInfo
            {
                SourceDiskInfo = DiskDataService.Instance.CloneOperatingSourceDisk,
                TargetDiskInfo = DiskDataService.Instance.CloneOperatingTargetDisk,
                IsNeedRepairBoot = IsNeedRepairBoot,
                OsType = SystemVersion
            };



            SWNoticeResult NeedRepaireBootPart = new SWNoticeResult();

            // Three localized lines (source number, target number and a partition message) are
            // passed to PassProcess.NewFunction on each path that finishes or starts a clone.
            List<string> ls = new List<string>();
            ls.Add(LanguageLoader.Instance.GetUiLangValue("Language", "SourceDisk")
                + info.SourceDiskInfo.Column1Text);
            ls.Add(LanguageLoader.Instance.GetUiLangValue("Language", "TargetDisk")
                + info.TargetDiskInfo.Column1Text);
            ls.Add(LanguageLoader.Instance.GetUiLangValue("Language", "CloneSmallToBigPartition"));


            // The recovery key is per target disk. Its stored flag decides below whether this run
            // counts as already complete, resumes a boot repair or starts a fresh clone.
            var key = ExceptionRecovery.GetFileExistenceSupperKey() + TargetDiskInfo.Column1Text;


            // A target already flagged complete is treated as done: the status and button state
            // are updated, the result is reported, closing is enabled and the method returns
            // without starting anything.
            if (BindingStaticValueCollection.GetValue<string>(key) == CloneDiskHandler.CompleteFlag)
            {
                CloneStatus = CloneStep.COMPLETE;
                CloneDiskHandler.Instance.ClonedSpeedVM_Update(null);
                OnUpdateExceptionRecoveryBtnState();
                ShowCloneFailOrFinish();
                _parent.EnableCloseAppFunc(true, false);
                Libraries.PassProcess.NewFunction(ls);
                return;
            }
            // A flag showing the repair finished also counts as done, and here IsCloneSuccess is
            // set as well.
            if (BindingStaticValueCollection.GetValue<string>(key) == CloneDiskHandler.RepairBootCompleteFlag)
            {
                CloneStatus = CloneStep.COMPLETE;
                CloneDiskHandler.Instance.ClonedSpeedVM_Update(null);
                OnUpdateExceptionRecoveryBtnState();
                ShowCloneFailOrFinish();
                Libraries.PassProcess.NewFunction(ls);
                IsCloneSuccess = true;
                _parent.EnableCloseAppFunc(true, false);
            }
            else if (BindingStaticValueCollection.GetValue<string>(key) == CloneDiskHandler.IncompleteRepairBootFlag
                && !info.NewTargetDiskHasSys)
            {
                // A repair is still owed and the new target has no system: BasicInfo is stored for
                // NeedRepairBootPop to use, and IsNeedRepairBoot is set to true before the prompt
                // is built, so that value is the one passed to the command builder.
                IsNeedRepairBoot = false;
                DiskDataService.Instance.BasicInfo = info;
                BindingStaticValueCollection.SetValue("CloneCheckExceptionRecovery", true);
                CloneStatus = CloneStep.RepairBootIng;
                OnUpdateExceptionRecoveryBtnState();


                IsNeedRepairBoot = true;

                // Both the confirm and the cancel callback are NeedRepairBootPop, so either answer
                // to this prompt starts the boot repair.
                _pageQueue.Play(
                        flow: NoticeUiFlowFactory.YesOrNoCancelFactory.Play(
                            next: NeedRepaireBootPart.CopyCommandBuilder(
                                    "SW_CLONE_DONE_REPAIR_BOOT",
                                    NeedRepairBootPop,
                                    NeedRepairBootPop,
                                    IsNeedRepairBoot,
                                    TimeSpan.FromSeconds(1)
                                )
                        )
                    );
            }
            else
            {
                // Fresh clone on the IO thread. The recovery flags (CloneCheckExceptionRecovery
                // and IncompleteFlag under CloningTagValue) are written before the native start
                // command, so they are already stored while the clone runs.
                _parent.OnCommonRunInIoThread(args =>
                {
                    DiskDataService.Instance.BasicInfo = info;
                    CloneStatus = CloneStep.Cloning;
                    BindingStaticValueCollection.SetValue("CloneCheckExceptionRecovery", true);
                    BindingStaticValueCollection.SetValue(CloneDiskHandler.CloningTagValue, CloneDiskHandler.IncompleteFlag);
                    OnUpdateExceptionRecoveryBtnState();
                    CallLib.CloneCtrl(MyNative.CloneCmdType.Start_clone_disk);

                    Libraries.PassProcess.NewFunction(ls);

                    return true;

                }, _parent.RunProcessStateHandle, true);
            }

        }


        /// <summary>
        /// Starts the boot repair on the app thread and moves the status to RepairBootIng.
        /// BasicInfo must already be set, since its IsNeedRepairBoot is cleared here.
        /// </summary>
        private void NeedRepairBootPop(BaseLibCommunicationInfo<string> T)
        {
            _parent.OnCommonRunInAppThread(args =>
            {
                CallLib.CloneCtrl(MyNative.RepairBootCmdType.Start_repairBoot);

                CloneStatus = CloneStep.RepairBootIng;
                OnUpdateExceptionRecoveryBtnState();
                DiskDataService.Instance.CloneOperatingTargetDisk = CloneTargetDisk;
                DiskDataService.Instance.BasicInfo.IsNeedRepairBoot = false;
                BindingStaticValueCollection.SetValue("CloneCheckExceptionRecovery", true);
                return true;
            }, _parent.RunProcessStateHandle, true);
        }

        public void UpdateprogressInfo(CloneProgressInfo info)
        {
            // v0 stays 0 unless the report names a file, which affects both the completion check
            // and the copied-size update below.
            uint v0 = 0;
            string speed = null;
            // The disk is the first whose Column1Text is a substring of info.key, so disk "1" can
            // match a key that contains "10" if it comes first. First throws when no disk matches.
            var diskInfo = DiskInfoCollection.First(itme => info.key.Contains(itme.Column1Text));
            var targetdisk = BindingStaticValueCollection.GetValue<DiskInfo>(CloneDiskHandler.TargetDiskValue);


            if (info.pFile != null)
            {

                CloneStatus = CloneStep.Cloning;



                //克隆的进度数据有异常进行拦截处理
                if (info.iPercent >= 100.0 && info.speed == 0)
                {
                    // A report at 100% with zero speed is shown at 1024, and any remaining zero
                    // speed is raised to 1, so the speed text never shows zero.
                    info.speed = 1024;
                }

                info.speed = info.speed == 0 ? 1 : info.speed;


                CurrCloneLetter = info.pFile;

                // The percentage is capped at 100 and scaled to the total. For example, 45.5% of a
                // Migrate_TotalSize of 2000 gives Math.Round(910.0) = 910.
                info.iPercent = info.iPercent > 100 ? 100 : info.iPercent;
                v0 = (uint)Math.Round((info.iPercent / 100) * Migrate_TotalSize);

                speed = DataConvertService.Instance.PartClcSize2String(info.speed);

                // The partition is matched by the part of pFile from index 11 onward, so Substring
                // throws for shorter names. TargetDiskInfo must not be null while TargetDiskInfos
                // has items, since the lambda reads its Column1Text.
                PartitionInfo curPart = TargetDiskInfos.FirstOrDefault(item => item.Column1Text == TargetDiskInfo.Column1Text)?.

                                              Partitions.FirstOrDefault(item => item.Mount_point == info.pFile.Substring(11));

                // When a shrunk partition is being copied in compress mode, the matching partition
                // in DiskInfoCollection is marked NEW and a lock event asks for an expand.
                if (curPart != null && curPart.Origin_partition_type == OriginPartitionType.SHRINK && IsCompress)
                {
                    var tmp = info.pFile.Substring(11);
                    var ccc = tmp.ToList();
                    // The first ASCII letter or digit after index 11 picks the partition. If there
                    // is none, Find returns '\0', no partition matches, and the next line throws
                    // on a null tmpPart.
                    var c = ccc.Find(item => (item >= 'A' && item <= 'Z') || (item >= 'a' && item <= 'z') || (item >= '0' && item <= '9'));
                    var tmpPart = DiskInfoCollection.First(itme => itme.Column1Text == targetdisk.Column1Text).Partitions.FirstOrDefault(itme => itme.Mount_point == c.ToString());
                    tmpPart.CurrentState = PartState.NEW;
                    tmpPart.Origin_partition_type = OriginPartitionType.NONE;
                    // A "C" letter raises the expand-partition event, and any other letter raises
                    // the expand-disk event.
                    string x = "";
                    if(c.ToString() == "C")
                    {
                        x = BindingStaticValueCollection.SW_EXPAND_PART;
                    }
                    else
                    {
                        x = BindingStaticValueCollection.SW_EXPAND_DISK;
                    }
                    _parent.OnWindowLockEvent(x, tmpPart, TargetDiskInfo, true);
                    // curPart keeps SHRINK after the event, so every later report for the same
                    // partition takes this branch again.
                    curPart.Origin_partition_type = OriginPartitionType.SHRINK;
                    
                }
            }

            // Without a file name v0 is 0, so this completion check passes only for a file report
            // once the scaled size reaches the total, or when Migrate_TotalSize is 0 or less.
            if (v0 >= Migrate_TotalSize && IsCloneEnded(info.uRetCode))
            {
                CloneStatus = CloneStep.COMPLETE;
            }


            // The incoming return code is read only by the check above. It is reset here, and the
            // error cases below write their own code.
            info.uRetCode = (int)ErrorCode.NOERROR;
            //进度条显示
            switch (info.code)
            {
                case CloneState.CLONE_PROGRESS:
                case CloneState.CLONE_PROGRESS_END:
                    // A percentage of 100 or more is shown as 99.13. Progress shows 100 only where
                    // a branch completes the clone.
                    if (info.iPercent >= 100.0)
                    {
                        info.iPercent = 99.13;
                    }

                    // Speed is shown only while the copied amount is above 0 and below result. For
                    // a total of 2048, result = 2048 - 2 - 2 = 2044, and a v0 of 2045 or more is
                    // reset to 0 below, so the speed text stops changing near the end.
                    int result = Migrate_TotalSize - (int)(Migrate_TotalSize / 1024) - 2;

                    if (v0 >= Migrate_TotalSize - 3)
                    {
                        v0 = 0;
                    }

                    Migrate_CopySize = (int)v0;
                    Progress = info.iPercent;
                    if (Migrate_CopySize < result && Migrate_CopySize != 0)
                    {
                        MigratingSpeed = speed + LanguageLoader.Instance.GetUiLangValue("DiskPanelControl", "Ops");
                    }

                    // Path for a disk that is a direct source, used when the reported file
                    // contains the disk's first mount point. Letters are taken from pFile to
                    // rename the disk's partitions.
                    if (diskInfo.GetDirectSource() && info.pFile != null && info.pFile.Contains(diskInfo.Partitions[0].Mount_point))
                    {
                        var currPart = 0;

                        // Looks for a backslash, then a space, then a character in the ASCII range
                        // 'A'..'z'. The regex then keeps only lowercase a-z, so for "\ d" the
                        // letter d is used and for "\ D" nothing happens.
                        for (int index = 1; index < info.pFile.Length - 1; index++)
                        {
                            var item = info.pFile[index];

                            if (item == ' ' && info.pFile[index - 1] == '\\' && info.pFile[index + 1] >= 'A' && info.pFile[index + 1] <= 'z')
                            {
                                Match match = Regex.Match(info.pFile[index + 1].ToString(), "^[a-z]");

                                if (match.Success)
                                {
                                    int column3Long = diskInfo.Partitions[0].Index;

                                    // Once the first partition's Index is no more than the number
                                    // of letters found so far, that partition is moved to the end
                                    // as a letter-allocable entry carrying its first letter. If
                                    // the disk then matches the target, the clone is complete.
                                    if (column3Long <= currPart)
                                    {
                                        var p1 = diskInfo.Partitions[0].Mount_point.ToCharArray();
                                        diskInfo.Partitions.RemoveAt(0);
                                        diskInfo.Partitions.Add(new PartitionInfo
                                        {
                                            IsLetterAllocablePart = true,
                                            Mount_point = p1[0].ToString()
                                        });


                                        if (CloneCmp(diskInfo))
                                        {
                                            IsCloneSuccess = true;
                                            CloneStatus = CloneStep.COMPLETE;
                                            Progress = 100;
                                            MigratingSpeed = "";
                                        }
                                    }

                                    // Each letter found advances currPart, and that partition
                                    // takes the letter unless its Index is 3.
                                    // Partitions[++currPart] throws if there are more letters than
                                    // partitions.
                                    if (diskInfo.Partitions[++currPart].Index != 3)
                                    {
                                        diskInfo.Partitions[currPart].Mount_point = info.pFile[index + 1].ToString();
                                    }
                                }
                            }
                        }


                        // This branch completes only on the END report when CloneCmp matches. It
                        // is also the only route that falls through to the shared completion code
                        // below the else branch.
                        if (info.code != CloneState.CLONE_PROGRESS_END || !CloneCmp(diskInfo))
                        {
                            break;
                        }

                        IsCloneSuccess = true;
                        CloneStatus = CloneStep.COMPLETE;
                        Progress = 100;
                        MigratingSpeed = "";
                    }
                    else
                    {
                        // Every other report leaves the switch at one of the breaks in this
                        // branch. Only the END report outside EDisk and MaintainMode marks the
                        // clone complete.
                        if (info.code != CloneState.CLONE_PROGRESS_END || Consts.EDisk || Consts.MaintainMode)
                        {
                            break;
                        }
                        DiskDataService.Instance.CloneOperatingTargetDisk.ExclusivePart(DiskDiffUtils.EXCLUSIVE_PART_RESTORE);
                        IsCloneSuccess = true;
                        CloneStatus = CloneStep.COMPLETE;

                        // Boot repair starts when it is needed and the target is not an ESP
                        // partition, or when it is not a system partition and compress mode is
                        // off.
                        if (IsNeedRepairBoot &&
                            ((!DiskDataService.Instance.CloneOperatingTargetDisk.IsESPPart) ||
                            (!DiskDataService.Instance.CloneOperatingTargetDisk.IsSysPart && !IsCompress))
                        )
                        {
                            OnRepairBoot();
                        }

                        break;
                    }

                    // Reached only from the direct-source completion above. If no target is
                    // selected, the service's operating target is used, and FrontUnlocatePart is
                    // filled from that disk.
                    Libraries.PassProcess.RecordProcessStart();
                    DiskDataService.Instance.CloneOperatingTargetDisk.ExclusivePart(DiskDiffUtils.EXCLUSIVE_PART_RESTORE);
                    if (TargetDiskInfo == null)
                    {
                        TargetDiskInfo = DiskDataService.Instance.CloneOperatingTargetDisk;

                        FrontUnlocatePart.Clear();

                        foreach (var part in TargetDiskInfo.Partitions.Where(part =>
                                part.Mount_point != "X" && part.Mount_point != "R" && part.Mount_point != "W"))
                        {
                            FrontUnlocatePart.Add(part);
                        }
                    }

                    // From here IsCloneSuccess is false and the status becomes RepairBootIng,
                    // until REPAIR_BOOT_SUCCESS sets it to true.
                    IsCloneSuccess = false;
                    CloneStatus = CloneStep.COMPLETE;

                    // File system types and letters are copied from the source only when every
                    // target partition is formatted.
                    if (TargetDiskInfo.Partitions.Count == TargetDiskInfo.Partitions.Count(item => item.System_type != FileSystemType.UNFORMAT))
                    {
                        if (DiskDataService.Instance.CloneOperateType == DiskCloneOperateType.DISK_TO_DISK)
                        {
                            // Disk-to-disk copies index by index, from the last source partition
                            // down to the first, so the target needs at least as many partitions
                            // as the source.
                            for (int index = SourceDiskInfo.Partitions.Count - 1; index >= 0; --index)
                            {
                                TargetDiskInfo.Partitions[index].System_type = SourceDiskInfo.Partitions[index].System_type;
                                SetPartitionLetter(TargetDiskInfo.Partitions[index], SourceDiskInfo.Partitions[index].Mount_point);
                            }
                        }
                        else
                        {
                            // Otherwise the source partitions from position min(count) - 4 onward
                            // are mapped to the target starting at 0. For example, with 6 source
                            // and 5 target partitions the position is 1, so source 1..5 go to
                            // target 0..4.
                            int currPartitionPosition = Math.Min(SourceDiskInfo.Partitions.Count, TargetDiskInfo.Partitions.Count) - 4;
                            for (int index = currPartitionPosition; index < SourceDiskInfo.Partitions.Count; ++index)
                            {
                                int num1 = index - currPartitionPosition;
                                TargetDiskInfo.Partitions[num1].System_type = SourceDiskInfo.Partitions[index].System_type;
                                SetPartitionLetter(TargetDiskInfo.Partitions[num1], SourceDiskInfo.Partitions[index].Mount_point);
                            }
                        }
                    }
                    // The bar keeps the reported percentage, which is at most 99.13, while the
                    // repair-boot lock is shown. The stored flags then record that the clone
                    // ended.
                    Progress = info.iPercent;
                    MigratingSpeed = "";
                    _parent.OnWindowLockEvent(BindingStaticValueCollection.SW_SHOW_REPAIR_BOOT, null, null);
                    CloneStatus = CloneStep.RepairBootIng;
                    OnUpdateExceptionRecoveryBtnState();
                    /*表示 异常状态克隆结束*/
                    BindingStaticValueCollection.SetValue(CloneDiskHandler.CloningTagValue, CloneDiskHandler.CloneEndFlag);
                    BindingStaticValueCollection.SetValue(CloneDiskHandler.RemoveExceptionTagValue, null);
                    BindingStaticValueCollection.SetValue(CloneDiskHandler.SpeedKey, CloneDiskHandler.SpeedValue);

                    // The per-target key tells a later StartCloneDisk whether only the boot repair
                    // is still owed, or whether everything is complete.
                    var key = ExceptionRecovery.GetFileExistenceSupperKey() + TargetDiskInfo.Column1Text;


                    if (IsNeedRepairBoot)
                        
                    {
                        BindingStaticValueCollection.SetValue(key, CloneDiskHandler.IncompleteRepairBootFlag);
                    }
                    else
                    {
                        BindingStaticValueCollection.SetValue(key, CloneDiskHandler.CompleteFlag);
                    }

                    break;

                // The repair has started, so the repair-boot lock shown at the end of the clone is
                // hidden.
                case CloneState.REPAIR_BOOT_START:
                    _parent.OnWindowLockEvent(BindingStaticValueCollection.SW_HIDE_REPAIR_BOOT, null, null);
                    break;
                case CloneState.REPAIR_BOOT_ERROR:
                    // Records the repair failure both in FailReslut and in the report's return
                    // code, and marks the run as repair-incomplete under CloningTagValue.
                    CloneStatus = CloneStep.RepairBootError;
                    FailReslut = ErrorCode.REPARIR_BOOT_FAIL;
                    info.uRetCode = (int)ErrorCode.REPARIR_BOOT_FAIL;
                    BindingStaticValueCollection.SetValue(CloneDiskHandler.CloningTagValue, CloneDiskHandler.IncompleteRepairBootFlag);

                    // On a repair error, the recovery key is written from IsNeedRepairBoot, which
                    // is set to false only after it, so a needed repair stays owed.
                    var k = ExceptionRecovery.GetFileExistenceSupperKey() + TargetDiskInfo.Column1Text;
                    if (IsNeedRepairBoot)
                        
                    {
                        BindingStaticValueCollection.SetValue(k, CloneDiskHandler.IncompleteRepairBootFlag);
                    }
                    else
                    {
                        BindingStaticValueCollection.SetValue(k, CloneDiskHandler.CompleteFlag);
                    }
                    IsNeedRepairBoot = false;

                    break;
                // IsNeedRepairBoot is cleared first, so in the IncompleteFlag case below it is
                // always false, and that flag becomes RepairBootCompleteFlag.
                case CloneState.REPAIR_BOOT_SUCCESS:
                    CloneStatus = CloneStep.RepairBootComplete;
                    IsNeedRepairBoot = false;

                    if (TargetDiskInfos.Any(item => item.Column1Text == TargetDiskInfo.Column1Text))
                    {
                        var item = TargetDiskInfos.First(item => item.Column1Text == TargetDiskInfo.Column1Text);
                        item.Partitions = new ObservableCollection<PartitionInfo>(item.Partitions);
                        item.Partitions.ForEach(item => item.IsAllowDelete = false);
                    }

                    /*表示 修复引导分区克隆结束*/
                    var key1 = ExceptionRecovery.GetFileExistenceSupperKey() + TargetDiskInfo.Column1Text;
                 

                    // When no recovery entry exists for the key, it is first set to
                    // IncompleteFlag, so the switch below has a value to upgrade.
                    if (!ExceptionRecovery.GetFileExistence(key1))
                    {
                        
                        BindingStaticValueCollection.SetValue(key1, CloneDiskHandler.IncompleteFlag);

                    }
                    // CompleteFlag and RepairBootCompleteFlag are kept as they are. The two
                    // incomplete flags both end as RepairBootCompleteFlag, which StartCloneDisk
                    // treats as done.
                    if (BindingStaticValueCollection.GetValue<string>(key1) != null)
                    {
                        switch (BindingStaticValueCollection.GetValue<string>(key1))
                        {
                            case TS.Common.Model.CloneDiskHandler.CompleteFlag:
                                break;
                            case TS.Common.Model.CloneDiskHandler.RepairBootCompleteFlag:
                                break;
                            case TS.Common.Model.CloneDiskHandler.IncompleteFlag:
                                if (IsNeedRepairBoot)
                                {
                                    BindingStaticValueCollection.SetValue(key1, CloneDiskHandler.IncompleteRepairBootFlag);
                                }
                                else
                                {
                                    BindingStaticValueCollection.SetValue(key1, CloneDiskHandler.RepairBootCompleteFlag);
                                }
                                break;
                            case TS.Common.Model.CloneDiskHandler.IncompleteRepairBootFlag:

                                BindingStaticValueCollection.SetValue(key1, CloneDiskHandler.RepairBootCompleteFlag);
                                

                                break;
                        }
                    }
                        

                    // The clone markers are cleared and closed and the result is reported.
                    // IsCloneSuccess is set before ShowCloneFailOrFinish, so the report is sent
                    // with the CLONE_OVER code.
                    BindingStaticValueCollection.SetValue(CloneDiskHandler.RemoveExceptionTagValue, null);
                    BindingStaticValueCollection.SetValue(CloneDiskHandler.CloningTagValue, CloneDiskHandler.CloneEndFlag);

                    BindingStaticValueCollection.SetValue(CloneDiskHandler.SpeedKey, CloneDiskHandler.SpeedValue);
                    IsCloneSuccess = true;
                    ShowCloneFailOrFinish();
                    break;
                default:
                    switch (info.code)
                    {
                        case CloneState.CLONE_START:
                            CurrCloneLetter = null;
                            break;
                        case CloneState.SYSTEM_FILE_PROGRESS:
                            IsPartitionExing = false;
                            break;
                        // A partition is complete when the whole copy size is no more than the
                        // processed size, and otherwise ends as Clone_End.
                        case CloneState.PARTITION_END:
                            IsPartitionExing = false;
                            if (info.WholeCopySize <= info.TotalProcessSize)
                            {
                                CloneStatus = CloneStep.COMPLETE;
                            }
                            else
                            {
                                CloneStatus = CloneStep.Clone_End;
                            }
                            // When the sizes are equal, progress shows 100 and the partitions of
                            // the reported disk are replaced with a new collection. First throws
                            // when no disk has that number.
                            if (info.WholeCopySize == info.TotalProcessSize)
                            {
                                Progress = 100;
                                var currentDisk = DiskInfoCollection.First(d => d.Column1Text == info.diskNo.ToString());
                                currentDisk.Partitions = new ObservableCollection<PartitionInfo>(currentDisk.Partitions);
                            }
                            break;
                        // Any clone error is reported as CLONE_UNDEFINED, whatever code the native
                        // side sent.
                        case CloneState.CLONE_ERROR:
                            Progress = 0;
                            info.uRetCode = (int)ErrorCode.CLONE_UNDEFINED;
                            FailReslut = (ErrorCode)info.uRetCode;
                            ShowCloneFailOrFinish();
                            break;
                        // Report codes with no case here cause no change.
                        case CloneState.CANCEL_CLONE:
                            CloneStatus = CloneStep.IsCancel;
                            Progress = 0;
                            ShowCloneFailOrFinish();
                            break;


                    }
                    break;

            }

        }


        public void OnStopClone()
        {
            // The clone cannot be stopped from here while it is copying; only a message is shown.
            if (CloneStatus == CloneStep.Cloning)
            {
                HandyControl.Controls.MessageBox.Show(LanguageLoader.Instance.GetUiLangValue("Message", "StopClone"));
                return;
            }

            // An emergency-press failure is reported again, and any other state just re-enables
            // the back button.
            if (FailReslut == ErrorCode.EMERGENCY_PRESS)
            {
                ShowCloneFailOrFinish();
            }
            else
            {
                BackBtnIsEnable = true;
            }

            // A running repair is unlocked with the stop event, marked cancelled, and its recovery
            // check is turned off.
            if (CloneStatus == CloneStep.RepairBootIng)
            {
                _parent.OnWindowUnLockEvent(BindingStaticValueCollection.SW_STOP_REPAIR_BOOT);
                CloneStatus = CloneStep.IsCancel;
                OnUpdateExceptionRecoveryBtnState();
                BindingStaticValueCollection.SetValue("CloneCheckExceptionRecovery", false);
            }
            // The cancel unlock is sent only when the clone has not succeeded and no failure is
            // recorded. For example, FailReslut NOERROR with IsCloneSuccess false reaches it.
            if (IsCloneSuccess == true || FailReslut != ErrorCode.NOERROR)
            {
                return;
            }
            _parent.OnWindowUnLockEvent(BindingStaticValueCollection.SW_CANCEL);
        }

        public double GetPartMiniSize(PartitionInfo part)
        {
            // Works out the smallest size a partition can be given, starting from its full size.
            double num1 = part.Total_size;

            if (part.Mount_point == "C" && part.Mount_point == DiskDataService.Instance.GetSystemDiskLetter())
            {
                num1 = part.Used_size;
                if (part.IsNewCreatePart)
                {
                    num1 = part.Used_size;
                }
            }

            // A formatted partition that is unlocked with BitLocker, or that sits on a basic MBR
            // disk, needs its used size plus InitWriteSizeKb. This replaces the value chosen
            // above.
            if ((part.Bitlocker_status == BitLockerStatus.UNLOCK || (part.OwerDisk?.Dpt_type == PartitionTableType.MBR && !part.OwerDisk.Is_dynamic)) &&
                part.System_type != FileSystemType.UNFORMAT)
            {
                num1 = part.Used_size + PartitionConstant.InitWriteSizeKb;
            }

            // On a GPT target, the format overhead is added only to sizes already at least
            // PartMinSize.
            if (num1 >= PartitionConstant.PartMinSize && TargetDiskInfo != null && TargetDiskInfo.Dpt_type == PartitionTableType.GPT)
            {
                num1 += PartitionConstant.GPT_FORMAT_SIZE;
            }

            // The size is rounded up and then raised to PartMinSize if below it. For example, 10.3
            // becomes 11, and any value under PartMinSize is returned as PartMinSize, in KB.
            double num2 = Math.Ceiling(num1);
            return DataConvertService.Instance.PartSize2FloatKBReal(num2 < PartitionConstant.PartMinSize ? PartitionConstant.PartMinSize : num2);
        }

        public void OnRepairBoot()
        {

            // TargetDiskInfo must be set. A repair already recorded as complete for this target
            // only updates the status and button state.
            var key = ExceptionRecovery.GetFileExistenceSupperKey() + TargetDiskInfo.Column1Text;

            if (BindingStaticValueCollection.GetValue<string>(key) == TS.Common.Model.CloneDiskHandler.RepairBootCompleteFlag)
            {
                CloneStatus = CloneStep.RepairBootComplete;
                OnUpdateExceptionRecoveryBtnState();
                return;
            }

           
            // Both prompt buttons are made visible, and either answer starts the repair through
            // NeedRepairBootPop. The IO-thread job below is queued after the prompt is played.
            var NeedRepairBootPart = new SWNoticeResult();
            NeedRepairBootPart.DirectPline[NoticeTWButtonAction.LeftBtnVis] = System.Windows.Visibility.Visible;
            NeedRepairBootPart.DirectPline[NoticeTWButtonAction.RightBtnVis] = System.Windows.Visibility.Visible;
            _pageQueue.Play(
                    flow: NoticeUiFlowFactory.YesOrNoCancelFactory.Play(
                        next: NeedRepairBootPart.CopyCommandBuilder(
                                "SW_CLONE_DONE_REPAIR_BOOT_TWO",
                                NeedRepairBootPop,
                                NeedRepairBootPop,
                                IsNeedRepairBoot,
                                TimeSpan.FromSeconds(1)
                            )
                    )
                );



            // On Linux the repair goes through the native command. Otherwise, BitLocker partitions
            // on the target first prepare the image, and RepairMBR repairs the boot record of
            // CloneTargetDisk.
            _parent.OnCommonRunInIoThread(args =>
            {
                if (Consts.IsLinux)
                {
                    CloneStatus = CloneStep.RepairBootIng;
                    OnUpdateExceptionRecoveryBtnState();
                    CallLib.CloneCtrl(MyNative.RepairBootCmdType.Start_repairBoot);
                    DiskDataService.Instance.CloneOperatingTargetDisk = CloneTargetDisk;
                }
                else
                {
                    if (DiskDataService.Instance.CloneOperatingTargetDisk.BitlockerPartCount > 0)
                    {
                        BitLocker2.SetImageIsPrestart();
                    }

                    // RepairMBR runs only when the status is not already RepairBootComplete. On
                    // success, the target's partitions are refreshed and can no longer be deleted.
                    if (CloneStatus != CloneStep.RepairBootComplete &&
                        CloneDiskHandler.Instance.RepairMBR(CloneTargetDisk.Column1Text, out ModuleType osType) == ErrorCode.NOERROR)
                    {
                        CloneStatus = CloneStep.RepairBootComplete;
                        if (TargetDiskInfos.Any(item => item.Column1Text == TargetDiskInfo.Column1Text))
                        {
                            var item = TargetDiskInfos.First(item => item.Column1Text == TargetDiskInfo.Column1Text);
                            item.Partitions = new ObservableCollection<PartitionInfo>(item.Partitions);
                            item.Partitions.ForEach(item => item.IsAllowDelete = false);
                        }
                    }
                    else
                    {

                        // Any other result records a boot-repair failure and reports it.
                        FailReslut = ErrorCode.REPARIR_BOOT_FAIL;
                        ShowCloneFailOrFinish();
                    }
                }

                OnUpdateExceptionRecoveryBtnState();
                return true;
            }, _parent.RunProcessStateHandle, true);
        }

        /// <summary>
        /// 温馨提示
        /// </summary>
        private void OnVideo()
        {
            // Shows the clone video suggestion.
            OnSuggestedMessage(MsgType.CLONE_VIDEO);
        }

        private void ProcessDataCloneToFile(List<string> datas)
        {
            int t;
            this._parent.OnCommonRunInAppThread(_ =>
            {
                // datas is a flat record list: [0] flag, [1] disk number, [2] partition count,
                // then five fields per partition (mount point, file system, state, name, size).
                // When the flag is "0", the records are rebuilt from the target disk.
                if (datas[0] == "0")
                {
                    t = TargetDiskInfo.Partitions.Count;



                    // Missing fields are padded with "0". OS-to-disk has a five-entry header, so 3
                    // partitions need 5 + 15 = 20 entries; otherwise 3 + 15 = 18.
                    if (ViewType == DiskCloneViewType.OS_TO_DISK)
                    {
                        while (datas.Count < 5 + (t * 5))
                        {
                            datas.Add("0");
                        }
                    }
                    else
                    {
                        while (datas.Count < 3 + (t * 5))
                        {
                            datas.Add("0");
                        }
                    }

                    datas[1] = TargetDiskInfo.Column1Text;

                    datas[2] = TargetDiskInfo.Partitions.Count.ToString();

                    // OS-to-disk stores the first two partition letters of the first target in [3]
                    // and [4]. The records for those two partitions are skipped, but their slots
                    // are still reserved, so partition 2 is written at 15..19.
                    if (ViewType == DiskCloneViewType.OS_TO_DISK)
                    {
                        datas[3] = TargetDiskInfos[0].Partitions[0].Mount_point;
                        datas[4] = TargetDiskInfos[0].Partitions[1].Mount_point;
                    }

                    for (int i = 0, startIndex = ViewType == DiskCloneViewType.OS_TO_DISK ? 5 : 3; i < TargetDiskInfo.Partitions.Count; i++, startIndex += 5)
                    {
                        if (ViewType == DiskCloneViewType.OS_TO_DISK && (i == 0 || i == 1))
                        {
                            continue;
                        }
                        datas[startIndex] = TargetDiskInfo.Partitions[i].Mount_point;
                        datas[startIndex + 1] = TargetDiskInfo.Partitions[i].System_type.GetFileSystemText();

                        // Gift-space and gift-system partitions are written with the NEW state.
                        if (TargetDiskInfo.Partitions[i].CurrentState == PartState.GIFT_SPACE || TargetDiskInfo.Partitions[i].CurrentState == PartState.GIFT_SYS)
                        {
                            datas[startIndex + 2] = PartState.NEW.ToString();
                        }
                        else
                        {
                            datas[startIndex + 2] = TargetDiskInfo.Partitions[i].CurrentState.ToString();
                        }

                        datas[startIndex + 3] = TargetDiskInfo.Partitions[i].Name;
                        datas[startIndex + 4] = TargetDiskInfo.Partitions[i].Total_size.ToString();
                        // For a letter holding the BitLocker key letter, the lock state of each
                        // matching BitLocker sub-partition on disk CurrBitlockerIndex is appended
                        // to the file system text. TargetDiskInfos[0] must have at least as many
                        // partitions as the target.
                        if (TargetDiskInfos[0].Partitions[i].Mount_point.Contains(BitlockerCommonUtils.BitlockerKeyLetter))
                        {
                            foreach (var part in DiskDataService.Instance.GetDiskPartitionsByDiskNo(UDiskUtils.Instance.CurrBitlockerIndex.ToString()).Where(p => p.BitlockerParts != null))
                            {
                                foreach (var bitlocker in part.BitlockerParts.Where(bitlocker => bitlocker.Mount_point == TargetDiskInfos[0].Partitions[i].Mount_point))
                                {
                                    datas[startIndex + 1] += bitlocker.LockState;
                                }
                            }
                        }

                        // For shrunk or extended partitions, the size is rewritten in every record
                        // with the same mount point. In this branch datas[0] is "0", so the scan
                        // starts at 5.
                        if (TargetDiskInfos[0].Partitions[i].CurrentState == PartState.SHRINK || TargetDiskInfos[0].Partitions[i].CurrentState == PartState.EXTENDED)
                        {
                            for (int index = datas[0] != "0" ? 3 : 5; index < datas.Count; index += 5)
                            {
                                if (datas[index] != datas[startIndex])
                                {
                                    continue;
                                }

                                datas[index + 4] = TargetDiskInfo.Partitions[i].Total_size.ToString();
                            }

                        }
                    }
                }
                else
                {
                    // With a non-"0" flag, the operating partition or partitions and their
                    // BitLocker parts are set back to NEW, and the existing records are compared
                    // with the target.
                    t = 0;
                    if (DiskDataService.Instance.OperatingPartition != null)
                    {
                        DiskDataService.Instance.OperatingPartition.CurrentState = PartState.NEW;
                        foreach (var item in DiskDataService.Instance.OperatingPartition.BitlockerParts)
                        {
                            item.CurrentState = PartState.NEW;
                        }
                    }

                    if (DiskDataService.Instance.OperatingPartitions != null)
                    {
                        foreach (var item in DiskDataService.Instance.OperatingPartitions)
                        {
                            item.CurrentState = PartState.NEW;
                            foreach (var bitlocker in item.BitlockerParts)
                            {
                                bitlocker.CurrentState = PartState.NEW;
                            }
                        }
                    }


                    // t ends as one more than the number of records scanned. Records whose mount
                    // point matches no target partition are given the REMOVE state.
                    ++t;
                    for (int startIndex = 3; startIndex < datas.Count; startIndex += 5)
                    {
                        ++t;
                        if (TargetDiskInfo.Partitions.Any(item => item.Mount_point == datas[startIndex]))
                        {
                            continue;
                        }

                        if (datas[startIndex] == TargetDiskInfo.Partitions[1].Mount_point)
                        {
                            datas[startIndex + 1] = TargetDiskInfo.Partitions[1].System_type.GetFileSystemText();
                            datas[startIndex + 4] = TargetDiskInfo.Partitions[1].Total_size.ToString();
                        }
                        else
                        {
                            datas[startIndex + 2] = PartState.REMOVE.ToString();
                        }
                    }

                    // The list is padded to 3 + 5t entries before new records are appended.
                    while (datas.Count < 3 + (t * 5))
                    {
                        datas.Add("0");
                    }
                    // New records are added one per target partition, indexed t - 6, each starting
                    // where the list ends. For example, with five records t is 6 and the list is
                    // padded to 33, so partition 0 is written at 33..37, partition 1 at 38..42,
                    // and so on.
                    for (int startIndex = datas.Count - 5 * (t - 6); TargetDiskInfo.Partitions.Count > t - 6; ++t, startIndex += 5)
                    {
                        while (datas.Count < startIndex + 5)
                        {
                            datas.Add("0");
                        }
                        // A partition whose Total_size equals 3 instead rewrites the first record
                        // (3..7) from Partitions[1], and startIndex still moves forward.
                        switch (TargetDiskInfo.Partitions[t - 6].Total_size)
                        {
                            case 3:
                                datas[3] = TargetDiskInfo.Partitions[1].Mount_point;
                                datas[4] = TargetDiskInfo.Partitions[1].System_type.GetFileSystemText();
                                datas[5] = TargetDiskInfo.Partitions[1].CurrentState.GetDataCloneToFileState();
                                datas[6] = TargetDiskInfo.Partitions[1].Name;
                                datas[7] = TargetDiskInfo.Partitions[1].Total_size.ToString();
                                break;
                            default:
                                datas[startIndex] = TargetDiskInfo.Partitions[t - 6].Mount_point;
                                // A BitLocker letter gets the file system text plus the lock state
                                // of the first matching sub-partition on each BitLocker-bearing
                                // partition.
                                if (TargetDiskInfo.Partitions[t - 6].Mount_point.Contains(BitlockerCommonUtils.BitlockerKeyLetter))
                                {
                                    foreach (var part in DiskDataService.Instance.GetDiskPartitionsByDiskNo(UDiskUtils.Instance.CurrBitlockerIndex.ToString()).Where(p => p.BitlockerParts != null))
                                    {
                                        foreach (var bitlocker in part.BitlockerParts.Where(bitlocker => bitlocker.Mount_point == TargetDiskInfo.Partitions[t - 6].Mount_point))
                                        {
                                            datas[startIndex + 1] = TargetDiskInfo.Partitions[t - 6].System_type.GetFileSystemText() + bitlocker.LockState;
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    datas[startIndex + 1] = TargetDiskInfo.Partitions[t - 6].System_type.GetFileSystemText();
                                }
                                datas[startIndex + 2] = TargetDiskInfo.Partitions[t - 6].CurrentState.GetDataCloneToFileState();
                                datas[startIndex + 3] = TargetDiskInfo.Partitions[t - 6].Name;
                                // An extended partition's size is written into every matching
                                // record in the window starting t - 6 records before the end,
                                // instead of into its own slot.
                                if (TargetDiskInfo.Partitions[t - 6].CurrentState == PartState.EXTENDED)
                                {
                                    for (int index = datas.Count - 5 * (t - 6); index < datas.Count; index += 5)
                                    {
                                        if (datas[index] != datas[startIndex])
                                        {
                                            continue;
                                        }
                                        datas[index + 4] = TargetDiskInfo.Partitions[t - 6].Total_size.ToString();
                                    }
                                }
                                else
                                {
                                    datas[startIndex + 4] = TargetDiskInfo.Partitions[t - 6].Total_size.ToString();
                                }
                                break;
                        }
                    }
                }
                return true;
            }, _parent.RunProcessStateHandle);
        }

        private void ProcessDataCloneToFileOnDisk(List<string> datas)
        {

            // The partition count is read before the app-thread job runs, and that job pads the
            // list to this count.
            var t = TargetDiskInfo.Partitions.Count;


            // With a non-"0" flag, every partition of the target's list entry is first set back to
            // NEW. First throws if the target is not in TargetDiskInfos.
            if (datas[0] == "0")
            {
                datas[1] = TargetDiskInfo.Column1Text;
            }
            else
            {
                DiskInfo d1 = TargetDiskInfos.First(item => item.Column1Text == TargetDiskInfo.Column1Text);

                d1.Partitions.ForEach(item => item.CurrentState = PartState.NEW);

                datas[1] = TargetDiskInfo.Column1Text;
            }





            // Rewrites the header and one five-field record per target partition from index 3. For
            // example, 4 partitions fill indices 3..22.
            this._parent.OnCommonRunInAppThread(_ =>
            {
                while (datas.Count < 3 + (t * 5))
                {
                    datas.Add("0");
                }
                datas[1] = TargetDiskInfo.Column1Text;
                datas[2] = TargetDiskInfo.Partitions.Count.ToString();

                int i = 0;
                // Gift states are written as NEW, BitLocker letters get lock states appended, and
                // shrunk or extended sizes are copied into matching records, the same as in the
                // OS-to-disk writer above.
                for (int startIndex = 3; i < TargetDiskInfo.Partitions.Count; i++, startIndex += 5)
                {
                    datas[startIndex] = TargetDiskInfo.Partitions[i].Mount_point;
                    datas[startIndex + 1] = TargetDiskInfo.Partitions[i].System_type.GetFileSystemText();

                    if (TargetDiskInfo.Partitions[i].CurrentState == PartState.GIFT_SPACE || TargetDiskInfo.Partitions[i].CurrentState == PartState.GIFT_SYS)
                    {
                        datas[startIndex + 2] = PartState.NEW.ToString();
                    }
                    else
                    {
                        datas[startIndex + 2] = TargetDiskInfo.Partitions[i].CurrentState.ToString();

                    }
                    datas[startIndex + 3] = TargetDiskInfo.Partitions[i].Name;
                    datas[startIndex + 4] = TargetDiskInfo.Partitions[i].Total_size.ToString();

                    if (TargetDiskInfos[0].Partitions[i].Mount_point.Contains(BitlockerCommonUtils.BitlockerKeyLetter))
                    {
                        foreach (var part in DiskDataService.Instance.GetDiskPartitionsByDiskNo(UDiskUtils.Instance.CurrBitlockerIndex.ToString()).Where(p => p.BitlockerParts != null))
                        {
                            foreach (var bitlocker in part.BitlockerParts.Where(bitlocker => bitlocker.Mount_point == TargetDiskInfos[0].Partitions[i].Mount_point))
                            {
                                datas[startIndex + 1] += bitlocker.LockState;
                            }
                        }
                    }

                    if (TargetDiskInfos[0].Partitions[i].CurrentState == PartState.SHRINK || TargetDiskInfos[0].Partitions[i].CurrentState == PartState.EXTENDED)
                    {
                        for (int index = datas[0] != "0" ? 3 : 5; index < datas.Count; index += 5)
                        {
                            if (datas[index] != datas[startIndex])
                            {
                                continue;
                            }

                            datas[index + 4] = TargetDiskInfo.Partitions[i].Total_size.ToString();
                        }

                    }
                }

                return true;
            }, _parent.RunProcessStateHandle);
        }

        /// <summary>
        /// 退回修改克隆方案
        /// </summary>
        private void OnBack()
        {
            if (CloneStatus == CloneStep.Cloning)
            {
                HandyControl.Controls.MessageBox.Show(LanguageLoader.Instance.GetUiLangValue("Message", "StopClone"));
                return;
            }

            // After a partition copy error, the user must confirm before going back. Cancel keeps
            // the page.
            if (FailReslut == ErrorCode.PARTITION_COPY_ERROR)
            {
                var cloneFailedTip = LanguageLoader.Instance.GetUiLangValue("Language", "CloneFailedTips");

                var w = new MessageBoxX
                {
                    Caption = LanguageLoader.Instance.GetUiLangValue("Message", "SystemTips"),
                    Message = cloneFailedTip,
                    OkButtonContent = LanguageLoader.Instance.GetUiLangValue("Common", "Confirm"),
                    OkButtonWidth = PartitionConstant.OneThirdWindowWidth,
                    CancelButtonContent = LanguageLoader.Instance.GetUiLangValue("Common", "Cancel"),
                    CancelButtonWidth = PartitionConstant.OneThirdWindowWidth,
                };

                // The main window must be a CustomWindow, or the cast throws. It owns the dialog
                // only while it is visible.
                var parent = (CustomWindow)System.Windows.Application.Current.MainWindow;
                if (parent!.IsVisible)
                {
                    w.Owner = parent;
                }

                w.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;


                // The result is compared with the Windows Forms Cancel value, so any other answer
                // continues going back.
                var result = w.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.Cancel)
                {
                    return;
                }
            }


            // Selection state is reset before the selection view is shown.
            InitData();

            _parent?.OnCustomWindowViewChanged(ViewWindowUtils.CLONE_SELECT);
        }




        private bool CloneCmp(DiskInfo di)
        {
            // Returns true when the target has the same number of partitions with the same letters
            // in the same order. A null target or a different count returns false.
            if (TargetDiskInfo == null || TargetDiskInfo.Partitions.Count != di.Partitions.Count)
            {
                return false;
            }

            // The loop marks partitions as it goes, so a later mismatch returns false and leaves
            // the earlier ones changed. For example, target [C unknown, D] against [C, E] turns C
            // into SPACE and then returns false at D.
            for (int index = 0; index < di.Partitions.Count; index++)
            {
                if (TargetDiskInfo.Partitions[index].Mount_point != di.Partitions[index].Mount_point)
                {
                    return false;
                }

                if (TargetDiskInfo.Partitions[index].CurrentState != PartState.UNKOWN)
                {
                    continue;
                }

                if (TargetDiskInfo.Partitions[index].Mount_point != di.Partitions[index].Mount_point)
                {
                    continue;
                }

                // A target partition in an unknown state becomes a full SPACE partition: its
                // origin size equals its total and its free size is 0. Recovery info is saved for
                // each one.
                TargetDiskInfo.Partitions[index].CurrentState = PartState.SPACE;
                TargetDiskInfo.Partitions[index].OriginTotalSize =
                    TargetDiskInfo.Partitions[index].Total_size;
                TargetDiskInfo.Partitions[index].Free_size = 0.0;
                ExceptionRecovery.SetExceptInfo();
            }
            return true;
        }




        /// <summary>
        /// 设置克隆状态
        /// </summary>
        private void ShowCloneFailOrFinish()
        {

            // A success or a partition copy error is reported as CLONE_OVER, and everything else
            // as CLONE_REPORT. For example, FailReslut CLONE_UNDEFINED without success gives
            // CLONE_REPORT with that code and the total size.
            var finishFlag = IsCloneSuccess == true || FailReslut == ErrorCode.PARTITION_COPY_ERROR;
            CloneProgressInfo u_info = new CloneProgressInfo()
            {
                code = finishFlag ? CloneState.CLONE_OVER : CloneState.CLONE_REPORT,
                uRetCode = (int)FailReslut,
                TotalProcessSize = Migrate_TotalSize,
            };
            CallLib.PassProgressInfo(u_info);
        }

        private void OnSourceDiskSelected(object disk)
        {
            // The click is logged with the disk's model, partition count, number and size. A
            // parameter that is not a DiskInfo throws here.
            NLogHelper.btnClickLog("nf269wjay5v33z9461u3", exJson: new
            {
                diskmodel = ((DiskInfo)disk).Product_name,
                disknocow = ((DiskInfo)disk).Partitions.Count,
                diskno = ((DiskInfo)disk).Column1Text,
                disksize = ((DiskInfo)disk).Total_size
            }.ToJsonString());

            // The convert prompt appears only for a convertible disk that is not the current
            // target. A disk with a partition BitLocker keeps locked does nothing here. Either
            // answer to the prompt applies the selection, unless the EFI disk is locked.
            if (((DiskInfo)disk).CanConvert && 0 != string.Compare(disk.ToString(), TargetDiskInfo?.Column1Text, true))
            {
                // The disk is looked up again in the service collection, and EFI and MSR
                // partitions are read from that record.
                var curDisk = DiskDataService.Instance.DiskCollection.Find(item => item.Column1Text == ((DiskInfo)disk).Column1Text);
                if (!((DiskInfo)disk).Partitions.Any(item => item.IsBitLocker))
                {
                    if (curDisk != null)
                    {
                        PartitionInfo ESPpart = curDisk.Partitions.Find(item => item.Partition_type == PartitionType.EFI);

                        PartitionInfo mSR = curDisk.Partitions.Find(item => item.Partition_type == PartitionType.MSR);
                        if (ESPpart != null)
                        {
                                          
                            // The notice setting is turned on before the OK/Cancel convert box is
                            // shown.
                            NoticeDisplay(s => {
                                s.Ctrl_Cfg["一般类", "是否提示转换MBR磁盘"] = new SwitchButton { IsOn = true };
                                }, NoticeFormat.CheckBox
                            );
                            var ts = MsgBoxAuxiliary.InvokeWaitingShow(null,
                                LanguageLoader.Instance.GetUiLangValue("Message", "CloneConvertDiskTips"),
                                LanguageLoader.Instance.GetUiLangValue("Message", "SystemTips"),
                                MessageBoxButton.OKCancel
                            );
                            if(ts == System.Windows.Forms.DialogResult.OK)
                            {
                                if (OnCurrSelectDiskEFIPartitionBitlocker(curDisk, ESPpart))
                                {
                                    return;
                                }
                            }
                            // The clicked disk, compared through ToString against Column1Text, is
                            // deselected if it is already the source. The target is kept unless it
                            // is the clicked disk. For example, clicking disk "1" while "1" is the
                            // source passes a null source.
                            CloneFuncRefresh(SourceDiskInfo?.Column1Text == disk?.ToString() ? null : (DiskInfo)disk, TargetDiskInfo?.Column1Text == disk?.ToString() ? null : TargetDiskInfo);

                        }
                        else if (mSR != null && ((DiskInfo)disk).OSVersion == NormalText.DiskVersionWin101607Num)
                        {
                            // The MSR-with-version case and the disk with no EFI partition both
                            // apply the selection directly, with no prompt.
                            CloneFuncRefresh(SourceDiskInfo?.Column1Text == disk?.ToString() ? null : (DiskInfo)disk, TargetDiskInfo?.Column1Text == disk?.ToString() ? null : TargetDiskInfo);
                        }
                        else
                        {
                            CloneFuncRefresh(SourceDiskInfo?.Column1Text == disk?.ToString() ? null : (DiskInfo)disk, TargetDiskInfo?.Column1Text == disk?.ToString() ? null : TargetDiskInfo);
                        }
                    }
                }
            }
            else
            {
                CloneFuncRefresh(SourceDiskInfo?.Column1Text == disk?.ToString() ? null : (DiskInfo)disk, TargetDiskInfo?.Column1Text == disk?.ToString() ? null : TargetDiskInfo);
            }

        }


        private void OnTargetDiskSelected(object disk)
        {
            // Mirrors source selection with the roles swapped. A disk that is the current source,
            // or that is not convertible, is applied directly.
            if (((DiskInfo)disk).CanConvert && 0 != string.Compare(disk.ToString(), SourceDiskInfo?.Column1Text, true))
            {
                var currDisk = DiskDataService.Instance.DiskCollection.Find(item => item.Column1Text == ((DiskInfo)disk).Column1Text);
                // No null check is made here, so the disk must exist in the service collection,
                // and Find must return it.
                PartitionInfo ESPpart = currDisk.Partitions.Find(item => item.Partition_type == PartitionType.EFI);

                PartitionInfo mSR = currDisk.Partitions.Find(item => item.Partition_type == PartitionType.MSR);
                // With an EFI partition, the convert box is shown. On OK, a locked EFI partition
                // ends the method before the selection or the risk tip is applied.
                if (ESPpart != null)
                {
                    NoticeDisplay(s =>
                    {
                        s.Ctrl_Cfg["一般类", "是否提示转换MBR磁盘"] = new SwitchButton { IsOn = true };
                    }, NoticeFormat.CheckBox
                        );
                    var ts = MsgBoxAuxiliary.InvokeWaitingShow(null,
                        LanguageLoader.Instance.GetUiLangValue("Message", "CloneConvertDiskTips"),
                        LanguageLoader.Instance.GetUiLangValue("Message", "SystemTips"),
                        MessageBoxButton.OKCancel
                    );
                    if (ts == System.Windows.Forms.DialogResult.OK)
                    {
                        if (OnCurrSelectDiskEFIPartitionBitlocker(currDisk, ESPpart))
                        {
                            return;
                        }
                    }
                    CloneFuncRefresh(SourceDiskInfo?.Column1Text == disk?.ToString() ? null : SourceDiskInfo, TargetDiskInfo?.Column1Text == disk?.ToString() ? null : (DiskInfo)disk);
                }
                else if (mSR != null && ((DiskInfo)disk).OSVersion == NormalText.DiskVersionWin101607Num)
                {
                }
                else
                {
                    CloneFuncRefresh(SourceDiskInfo?.Column1Text == disk?.ToString() ? null : SourceDiskInfo, TargetDiskInfo?.Column1Text == disk?.ToString() ? null : (DiskInfo)disk);
                }
            }
            else
            {
                CloneFuncRefresh(SourceDiskInfo?.Column1Text == disk?.ToString() ? null : SourceDiskInfo, TargetDiskInfo?.Column1Text == disk?.ToString() ? null : (DiskInfo)disk);
            }
            // After a target change, the risk tip is shown for the current pair in the empty-disk
            // view.
            CloneWindowHost.ShowDiskRiskTip(SourceDiskInfo, TargetDiskInfo, DiskRiskTipViewType.EmptyDiskToClone);

        }
    }
}
