/*
 * Drives the partition clone page: it builds the lists of disks that can be a clone source or
 * target, records which disk and partition the user clicks on each step, and then runs the clone
 * through a helper process over a lib communication channel. OnPageLoaded resets the state and
 * fills SourceDiskInfos and TargetDiskInfos. The select handlers store the clicked disk and
 * partition in the Except* properties and call RefreshSetDiskOrPartition to redraw. On the confirm
 * step, OnViewSwitch checks CheckConsistentSources and calls StartClonePartition. That method
 * starts one background task that polls progress into Progress and MigratingSpeed, and a second
 * one that reads the helper's messages, settles FailReslut and calls OnUpdateDiskInfo. Progress,
 * IsCloneSuccess, lockTimer and lockDeley are written from these background callbacks and from a
 * timer, and both loops read them to decide when to stop.
 */
namespace WindowsPartitionManager.ViewModels
{
    using Global;
    using Helper;
    using CloneProgressInfo = WindowsPartitionManager.Helper.CloneProgressInfo;
    using Language;
    using Models;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Management;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Timers;
    using System.Windows;
    using TS.Language;
    using ObteRex;
    using Window = System.Windows.Window;

    /// <summary>
    /// 将分区克隆功能类
    /// </summary>
    public partial class ClonePartitionPageVM : PageVMBase
    {
        #region private member

        /// <summary>
        /// Watchdog timer created in StartClonePartition; on each 5 s tick it compares the current
        /// time with lockTimer and, in WinPE, ends the clone as failed once the helper has been
        /// silent for more than 6 s.
        /// </summary>
        private System.Timers.Timer lockDeley;
        /// <summary>
        /// Time of the latest progress message from the helper; StartClonePartition sets it before
        /// the watchdog starts and the message reader refreshes it on each progress message.
        /// </summary>
        private DateTime lockTimer;
        /// <summary>
        /// 备份源
        /// </summary>
        private string Backup_Src;

        /// <summary>
        /// 备份目的地
        /// </summary>
        private string Backup_Dest;
        #region 迁移进度相关代码_20200415

        /// <summary>
        /// 迁移恢复进度
        /// </summary>
        private int Total = 0;

        /// <summary>
        /// 迁移拷贝进度
        /// </summary>
        private int Copy = 0;

        /// <summary>
        /// 源磁盘还可以拷贝的大小
        /// </summary>
        private long source_Free_Copy_length = 0;

        /// <summary>
        /// 目的磁盘还可以存放的大小
        /// </summary>
        private long source_Free_Save_length = 0;




        /// <summary>
        /// 克隆数据过程中使用的变量
        /// </summary>
        public List<PartitionInfo> FrontUnlocatePart = new List<PartitionInfo>();

        public List<PartitionInfo> BackUnlocatePart = new List<PartitionInfo>();

        public double FrontTotalSize { get; set; }

        public double BackTotalSize { get; set; }
        #endregion

        /// <summary>
        /// True unless CmpHelper reports LEGACY boot mode, so it describes the firmware boot mode
        /// rather than a disk's style; it is passed to the disk list queries and sent to the helper
        /// as IsUEFIBootMode.
        /// </summary>
        private bool IsOsGPT { get; set; }

        /// <summary>
        /// OnPageLoaded reads this before it resets it to false, so whether the Migrate
        /// user-operate message goes out depends on the value left by the previous load or by
        /// OnUpdateDiskInfo.
        /// </summary>
        private bool IsGptTargetHasEndPartPS { get; set; }

        /// <summary>
        /// Cleared on each page load and passed to ShowItemsSourceToView when an UpdateUIThread
        /// module message redraws the current step.
        /// </summary>
        private PartitionInfo SelectedPartitionInfo { get; set; }

        private PartitionInfo SelectSourcePartition { get; set; }

        /// <summary>
        /// Receives the tip icon of a ViewSwitchInfo whose PageState is neither Previous nor
        /// Current, in OnViewSwitch.
        /// </summary>
        private ViewSwitchInfo CurrentInfo;

        /// <summary>
        /// Reset to false when a clone starts and set to true once the helper's end message has
        /// been handled; while it is true, later progress messages in WinPE skip the elapsed-time
        /// log and the Read call.
        /// </summary>
        private bool IsFiveMinutesShow { get; set; }
        #endregion
        #region 属性

        /// <summary>
        /// 切换到引导操作界面的指令
        /// </summary>
        public TS.MvvmLight.Command.DelegateCommand ExecuteGoTo { get; }

        /// <summary>
        /// 返回到A界面的指令
        /// </summary>
        public TS.MvvmLight.Command.DelegateCommand ExecuteBack { get; }

        /// <summary>
        /// 停止迁移指令
        /// </summary>
        public TS.MvvmLight.Command.DelegateCommand ExecuteStopMigrate { get; }


        /// <summary>
        /// 选择源磁盘
        /// </summary>
        public TS.MvvmLight.Command.DelegateCommand<object> ExecuteSelectSourceDisk { get; }

        /// <summary>
        /// 选择目标磁盘
        /// </summary>
        public TS.MvvmLight.Command.DelegateCommand<object> ExecuteSelectTargetDisk { get; }

        /// <summary>
        /// 查看帮助
        /// </summary>
        public TS.MvvmLight.Command.DelegateCommand ExecuteVideo { get; }


        /// <summary>
        /// 选择源分区
        /// </summary>
        public TS.MvvmLight.Command.DelegateCommand<object> ExecuteSelectSourcePartition { get; }

        /// <summary>
        /// 选择目标分区
        /// </summary>
        public TS.MvvmLight.Command.DelegateCommand<object> ExecuteSelectTargetPartition { get; }

        /// <summary>
        /// Its numeric value is also used as an index into ViewSwitchInfoList in SwitchViewState,
        /// so the enum order has to match the three step entries that OnPageLoaded adds.
        /// </summary>
        private PartitionCloneViewType viewType;
        /// <summary>
        /// 操作界面类型
        /// 有三种可选值 ：源磁盘选择界面、目标磁盘选择界面、迁移过程进度界面
        /// </summary>
        public PartitionCloneViewType ViewType
        {
            get { return viewType; }
            set { SetProperty(ref viewType, value, () => ViewType); }
        }

        private ObservableCollection<DiskInfo> diskInfoCollection;

        /// <summary>
        /// 磁盘信息集合
        /// 在“迁移数据”选择迁移的源磁盘和目标磁盘时加载用到
        /// </summary>
        public ObservableCollection<DiskInfo> DiskInfoCollection
        {
            get { return diskInfoCollection; }
            set { SetProperty(ref diskInfoCollection, value, () => this.DiskInfoCollection); }
        }


        /// <summary>
        /// Starts as an empty collection, so OnPageLoaded can call Clear before the first load;
        /// OnPageLoaded then replaces it with the disks that GetSortDiskInfoCanClonesSource
        /// returns.
        /// </summary>
        private ObservableCollection<DiskInfo> sourceDiskInfos = new ObservableCollection<DiskInfo>();

        /// <summary>
        /// 在下面的界面中
        /// 组合框选择列表需要绑定到的磁盘信息
        /// 克隆源磁盘选择界面
        /// </summary>
        public ObservableCollection<DiskInfo> SourceDiskInfos
        {
            get { return sourceDiskInfos; }
            set { SetProperty(ref sourceDiskInfos, value, () => this.SourceDiskInfos); }
        }


        /// <summary>
        /// Replaced in OnPageLoaded by the clone-target disks, with dynamic-space partitions
        /// stripped and disks left without partitions dropped.
        /// </summary>
        private ObservableCollection<DiskInfo> targetDiskInfos = new ObservableCollection<DiskInfo>();

        /// <summary>
        /// 在下面的界面中
        /// 组合框选择列表需要绑定到的磁盘信息
        /// 克隆目标磁盘选择界面
        /// </summary>
        public ObservableCollection<DiskInfo> TargetDiskInfos
        {
            get { return targetDiskInfos; }
            set { SetProperty(ref targetDiskInfos, value, () => this.TargetDiskInfos); }
        }
        /// <summary>
        /// Disk that was clicked on the source step; OnSelectSourceDisk sets it, selecting a whole
        /// disk on the target step clears it, and RefreshSetDiskOrPartition hands it to both views.
        /// </summary>
        private DiskInfo exceptSourceDiskInfo;

        /// <summary>
        /// 以外的源磁盘信息
        /// 除去选择克隆的源磁盘，以及目的盘只有一个未分配分区的磁盘本身后的磁盘信息
        /// </summary>
        public DiskInfo ExceptSourceDiskInfo
        {
            get { return exceptSourceDiskInfo; }
            set { SetProperty(ref exceptSourceDiskInfo, value, () => this.ExceptSourceDiskInfo); }
        }

        /// <summary>
        /// Disk that was clicked on the target step; OnSelectTargetDisk sets it, and selecting a
        /// whole disk on the source step clears it.
        /// </summary>
        private DiskInfo exceptTargetDiskInfo;

        /// <summary>
        /// 以外的目标磁盘信息
        /// 除去选择克隆的目标磁盘，以及目的盘只有一个未分配分区的磁盘本身后的磁盘信息
        /// </summary>
        public DiskInfo ExceptTargetDiskInfo
        {
            get { return exceptTargetDiskInfo; }
            set { SetProperty(ref exceptTargetDiskInfo, value, () => this.ExceptTargetDiskInfo); }
        }

        /// <summary>
        /// The one partition last clicked on either step, so a pick on the target step overwrites
        /// the source pick; it holds a DiskInfo when a whole disk was clicked.
        /// </summary>
        private PartitionInfo exceptSelectPartition;

        /// <summary>
        /// 以外的源分区信息
        /// 除去选择克隆的源分区，以及目的盘只有一个未分配分区的其他源分区信息
        /// </summary>
        public PartitionInfo ExceptSelectPartition
        {
            get { return exceptSelectPartition; }
            set { SetProperty(ref exceptSelectPartition, value, () => this.ExceptSelectPartition); }
        }


        /// <summary>
        /// Passed with SourcePartitionDiskInfo to the disk risk tip after a target partition is
        /// picked.
        /// </summary>
        private DiskInfo targetPartitionDiskInfo;


        /// <summary>
        /// 当前目的分区所在的磁盘信息
        /// </summary>
        public DiskInfo TargetPartitionDiskInfo
        {
            get { return targetPartitionDiskInfo; }
            set { SetProperty(ref targetPartitionDiskInfo, value, () => this.TargetPartitionDiskInfo); }

        }

        /// <summary>
        /// The setter keeps IsSelected in step with this property, and StartLogicalClone finds its
        /// targets by querying partitions with IsSelected set.
        /// </summary>
        private PartitionInfo targetPartitionInfo;

        /// <summary>
        /// 目的allot分区信息（用于展示在界面）
        /// The one partition marked selected: the clone of mixed disks (StartLogicalClone) clones to
        /// the selected partitions.
        /// </summary>
        public PartitionInfo TargetPartitionInfo
        {
            get { return targetPartitionInfo; }
            set
            {
                // The old target is unmarked before the new one is marked, so assigning the same
                // object again still leaves it marked.
                if (targetPartitionInfo != null)
                {
                    targetPartitionInfo.IsSelected = false;
                }
                SetProperty(ref targetPartitionInfo, value, () => this.TargetPartitionInfo);
                // Assigning null only unmarks the previous target, as OnPageLoaded does on each
                // load.
                if (value != null)
                {
                    value.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Read by CheckConsistentSources, StartLogicalClone and ShowAdvanceCertification;
        /// OnPageLoaded clears it.
        /// </summary>
        private PartitionInfo sourcePartitionInfo;

        /// <summary>
        /// 当前源分区
        /// 用户选择的源分区
        /// </summary>
        public PartitionInfo SourcePartitionInfo
        {
            get { return sourcePartitionInfo; }
            set { SetProperty(ref sourcePartitionInfo, value, () => this.SourcePartitionInfo); }

        }

        private DiskInfo sourcePartitionDiskInfo;

        /// <summary>
        /// 当前源分区所在的磁盘
        /// </summary>
        public DiskInfo SourcePartitionDiskInfo
        {
            get { return sourcePartitionDiskInfo; }
            set { SetProperty(ref sourcePartitionDiskInfo, value, () => this.SourcePartitionDiskInfo); }

        }

        /// <summary>
        /// GPT源盘与分区类型一致性标志
        /// </summary>
        private bool isConsistentSources = true;

        /// <summary>
        /// GPT源盘与分区类型一致性标志
        /// </summary>
        public bool IsConsistentSources
        {
            get { return isConsistentSources; }
            set { SetProperty(ref isConsistentSources, value, () => this.IsConsistentSources); }
        }

        /// <summary>
        /// OnPageLoaded resets this to Fail, StartClonePartition sets it to Success when it starts,
        /// and the helper's end message or the WinPE watchdog gives it its final value, which then
        /// picks the message sent to the main window.
        /// </summary>
        private ErrorCode failReslut;

        /// <summary>
        /// 错误原因
        /// </summary>
        public ErrorCode FailReslut
        {
            get { return failReslut; }
            set { SetProperty(ref failReslut, value, () => this.FailReslut); }
        }

        /// <summary>
        /// Written by IsSuccClone for every helper message and also forced to true by the WinPE
        /// watchdog; either way, a true value stops the progress polling loop in
        /// StartClonePartition, and OnUpdateDiskInfo uses it to look up the clone source and target
        /// again.
        /// </summary>
        private bool isCloneSuccess;
        /// <summary>
        /// 是否克隆成功
        /// </summary>
        public bool IsCloneSuccess
        {
            get { return isCloneSuccess; }
            set { SetProperty(ref isCloneSuccess, value, () => this.IsCloneSuccess); }
        }

        /// <summary>
        /// Mount point of the source partition of the running clone; the back and exit paths move
        /// it from UsedLetter back to CandidateLetter.
        /// </summary>
        private string currCloneLetter;

        /// <summary>
        /// 克隆的分区
        /// </summary>
        public string CurrCloneLetter
        {
            get { return currCloneLetter; }
            set
            {
                SetProperty(ref currCloneLetter, value, () => this.CurrCloneLetter);
            }
        }
        /// <summary>
        /// 目标分区已经存在新分区
        /// </summary>
        private bool isPartitionExing;

        /// <summary>
        /// 目标分区已经存在新分区
        /// </summary>
        public bool IsPartitionExing
        {
            get { return isPartitionExing; }
            set { SetProperty(ref isPartitionExing, value, () => this.IsPartitionExing); }
        }

        /// <summary>
        /// StartClonePartition copies Total into this value outside WinPE, and
        /// ShowAdvanceCertification multiplies it by 1024 * 1024, so it is treated as a count of
        /// megabytes.
        /// </summary>
        private int migrate_CopySize;

        /// <summary>
        /// 不是完整克隆的已经成功了的大小
        /// </summary>
        public int Migrate_CopySize
        {
            get { return migrate_CopySize; }
            set { SetProperty(ref migrate_CopySize, value, () => Migrate_CopySize); }
        }

        /// <summary>
        /// Receives Copy in StartClonePartition and is also read as megabytes in
        /// ShowAdvanceCertification.
        /// </summary>
        private int migrate_TotalSize;

        /// <summary>
        /// 不是完整克隆的总大小
        /// </summary>
        public int Migrate_TotalSize
        {
            get { return migrate_TotalSize; }
            set { SetProperty(ref migrate_TotalSize, value, () => Migrate_TotalSize); }
        }

        /// <summary>
        /// Display text such as "0.00M/s", produced by GetSpeedString from the speed that the
        /// polling task computes.
        /// </summary>
        private string migratingSpeed;

        /// <summary>
        /// 速度
        /// </summary>
        public string MigratingSpeed
        {
            get { return migratingSpeed; }
            set { SetProperty(ref migratingSpeed, value, () => this.MigratingSpeed); }
        }

        /// <summary>
        /// Percentage in the range 0 to 100: the helper reports a fraction, and both the polling
        /// task and UpdateprogressInfo multiply it by 100, so 0.42 becomes 42.
        /// </summary>
        private double progress;

        /// <summary>
        /// 完成比例
        /// </summary>
        public double Progress
        {
            get { return progress; }
            set { SetProperty(ref progress, value, () => this.Progress); }
        }

        private bool isCanCheckFull;

        /// <summary>
        /// 解锁MBR盘能否进行检查
        /// </summary>
        public bool IsCanCheckFull
        {
            get { return isCanCheckFull; }
            set { SetProperty(ref isCanCheckFull, value, () => this.IsCanCheckFull); }
        }

        private DiskInfo cloneTargetDisk;

        /// <summary>
        /// 克隆的分区谅解磁盘
        /// </summary>
        public DiskInfo CloneTargetDisk
        {
            get { return cloneTargetDisk; }
            set
            {
                SetProperty(ref cloneTargetDisk, value, () => this.CloneTargetDisk);
            }
        }

        /// <summary>
        /// OnViewSwitch and OnStartPartitionClone pass this to StartClonePartition; after a
        /// successful clone, OnUpdateDiskInfo replaces it with the matching entry of
        /// CurrentCloneSource.
        /// </summary>
        private PartitionInfo cloneSourcePartition;

        /// <summary>
        /// 克隆的源分区
        /// </summary>
        public PartitionInfo CloneSourcePartition
        {
            get { return cloneSourcePartition; }
            set
            {
                SetProperty(ref cloneSourcePartition, value, () => this.CloneSourcePartition);
            }
        }

        /// <summary>
        /// Target passed with CloneSourcePartition to StartClonePartition; its mount point also
        /// goes into the hint text once OnUpdateDiskInfo runs.
        /// </summary>
        private PartitionInfo cloneTargetPartition;

        /// <summary>
        /// 克隆的目的分区
        /// </summary>
        public PartitionInfo CloneTargetPartition
        {
            get { return cloneTargetPartition; }
            set
            {
                SetProperty(ref cloneTargetPartition, value, () => this.CloneTargetPartition);
            }
        }

        private int sourceDiskIndex;

        /// <summary>
        /// 克隆分区源盘所在位置
        /// </summary>
        public int SourceDiskIndex
        {
            get { return sourceDiskIndex; }
            set
            {
                SetProperty(ref sourceDiskIndex, value, () => this.SourceDiskIndex);
            }
        }

        private bool isLargeToSmall;

        /// <summary>
        /// 变大克隆
        /// </summary>
        public bool IsLargeToSmall
        {
            get { return isLargeToSmall; }
            set { SetProperty(ref isLargeToSmall, value, () => this.IsLargeToSmall); }
        }
        #endregion

        /// <summary>
        /// Only creates the commands; all disk and selection state is built later by OnPageLoaded.
        /// </summary>
        public ClonePartitionPageVM()
        {
            //操作界面类型初始化赋值，每次进来一直刷新
            ViewType = PartitionCloneViewType.SourceDiskSelectView;
            // Stays at CloneDiskOrPartition until a clone starts; StartClonePartition switches it
            // to Running outside WinPE, and the completion handler switches it to Completed.
            CurrentOperateType = OperateType.CloneDiskOrPartition;
            ExecuteGoTo = new TS.MvvmLight.Command.DelegateCommand(OnGoTo);
            ExecuteBack = new TS.MvvmLight.Command.DelegateCommand(OnBackView);
            ExecuteStopMigrate = new TS.MvvmLight.Command.DelegateCommand(OnStopClone);
            ExecuteSelectSourceDisk = new TS.MvvmLight.Command.DelegateCommand<object>(OnSelectSourceDisk);
            ExecuteSelectTargetDisk = new TS.MvvmLight.Command.DelegateCommand<object>(OnSelectTargetDisk);
            ExecuteSelectSourcePartition = new TS.MvvmLight.Command.DelegateCommand<object>(OnSelectSourcePartition);
            ExecuteSelectTargetPartition = new TS.MvvmLight.Command.DelegateCommand<object>(OnSelectTargetPartition);
            // The lambda reads CurrentOperateType when the command runs, so the video shown
            // follows the operation state at that moment, not the state at construction.
            ExecuteVideo = new TS.MvvmLight.Command.DelegateCommand(() => GlobalDataHelper.ShowVideoByOperateType(CurrentOperateType, true));
        }

        #region function

        //获取磁盘信息
        protected override void OnPageLoaded()
        {
            // Makes sure the disk data the database helper queries below has been read.
            HardwareHelper.ReadDisksIfNone();
            // This runs before the reset further down, so it tests the flag left over from the
            // earlier load.
            if (!IsGptTargetHasEndPartPS)
            {
                AgentSupportHelper.SendUserOperateMsg(UserOperateMsgType.Migrate);
            }

            #region 属性初始化


            // LEGACY means BIOS boot; any other boot mode counts as UEFI, and that choice decides
            // which disks the source and target queries return.
            if (CmpHelper.GetBootModeValue() == BootModeType.LEGACY)
            {
                IsOsGPT = false;
            }
            else
            {
                IsOsGPT = true;
            }
            ReportUsedInfoTask();
            IsGptTargetHasEndPartPS = false;
            ExceptSelectPartition = null;
            SourceDiskInfos.Clear();
            TargetDiskInfos.Clear();
            ExceptTargetDiskInfo = null;
            ExceptSourceDiskInfo = null;
            SelectedPartitionInfo = null;
            TargetPartitionDiskInfo = null;
            SourcePartitionDiskInfo = null;
            // Goes through the property setter, so the previously chosen target partition also
            // loses its IsSelected mark.
            TargetPartitionInfo = null;
            SourcePartitionInfo = null;
            SelectedPartitionInfo = null;
            NotContainMbrSystemDiskInfos.Clear();
            // Stays at Fail until a clone starts.
            FailReslut = ErrorCode.Fail;
            Progress = 0;
            MigratingSpeed = "0.00M/s";
            IsCloneSuccess = false;
            SourceDiskInfos = new ObservableCollection<DiskInfo>();
            TargetDiskInfos = new ObservableCollection<DiskInfo>();
            UpdatePartInfoMode = UpdatePartInfoMode.MainPage;
            this.HintString = GetLanguageValue("Clone PartitionHint");
            this.TaskBarHintString = GetLanguageValue("Clone PartitionHint");
            this.HintBottomString = GetLanguageValue("Clone PartitionHintBottom");
            // Despite its name, this holds every disk whose partition table is MBR, because the
            // query filters on Dpt_type only.
            NotContainMbrSystemDiskInfos = DataBaseHelper.GetInfos<DiskInfo>(i => i.Dpt_type == PartitionTableType.MBR);

            // Under legacy boot with exactly one MBR disk there is nothing to clone between, so
            // the page shows the message and returns before building the step list and the disk
            // lists.
            if (!IsOsGPT && NotContainMbrSystemDiskInfos.Count == 1)
            {
                ShowMsgBox(MsgType.MBRDiskOnlyOne);
                HideFloatWindow();
                return;
            }

            // The three steps are added in the order of PartitionCloneViewType, because
            // SwitchViewState indexes this list by the view type's value.
            ViewSwitchInfoList.Clear();
            ViewSwitchInfoList.Add(new ViewSwitchInfo()
            {
                IsShow = false,
                TipMsg = null,
                PageState = PageState.Current,
                ViewTitle = GetLanguageValue("FullDisk_1")
            });

            ViewSwitchInfoList.Add(new ViewSwitchInfo()
            {
                IsShow = false,
                TipMsg = null,
                PageState = PageState.Current,
                ViewTitle = GetLanguageValue("FullDisk_2")
            });

            ViewSwitchInfoList.Add(new ViewSwitchInfo()
            {
                IsShow = false,
                TipMsg = null,
                PageState = PageState.Current,
                ViewTitle = GetLanguageValue("FullDisk_3")
            });

            // Going back is allowed again on each load.
            GuideHiddenInfo.IsCanBack = true;
            ViewType = PartitionCloneViewType.SourceDiskSelectView;
            #endregion

            #region 向下传递的参数设置
            // Only a duty from the merge, delete, split or clone partition modules touches the
            // side bar's edit part; a null duty or any other module skips it.
            if (FromParentPageParam != null && FromParentPageParam.Duty != null)
            {
                switch (FromParentPageParam.Duty.ModuleID)
                {
                    case ModuleIdType.MergePartition:
                    case ModuleIdType.DeletePartition:
                    case ModuleIdType.SplitPartition:
                    case ModuleIdType.ClonePartition:
                        ShowInSideBar().EditPart.HL();
                        break;
                    default:
                        break;
                }
            }
            #endregion

            // Source candidates depend on the boot mode and on the MBR disk list gathered above.
            SourceDiskInfos = new ObservableCollection<DiskInfo>(DataBaseHelper.GetSortDiskInfoCanClonesSource(IsOsGPT, NotContainMbrSystemDiskInfos));
            TargetDiskInfos = new ObservableCollection<DiskInfo>(DataBaseHelper.GetSortDiskInfoCanClonesTarget(IsOsGPT));
            // Keeps a disk only when at least one of its partitions is not dynamic space, so a
            // disk that holds nothing but dynamic space is dropped.
            TargetDiskInfos = new ObservableCollection<DiskInfo>(TargetDiskInfos.Where
                (
                p => p.Partitions.Any(a => a.PartitionUsageType != ResultPartitionType.DynamicSpace)
                ));

            if (TargetDiskInfos != null)
            {
                // Replaces the Partitions collection on each remaining DiskInfo object, so a disk
                // with a dynamic and an NTFS partition keeps only the NTFS one.
                TargetDiskInfos.ToList().ForEach
                (
                p =>
                {
                    p.Partitions = new ObservableCollection<PartitionInfo>(p.Partitions.Where
                    (
                     a => a.PartitionUsageType != ResultPartitionType.DynamicSpace
                    ));
                }
                );
                // Drops any disk whose partition list ended up empty after the stripping above.
                TargetDiskInfos = new ObservableCollection<DiskInfo>(TargetDiskInfos.Where(i => i.Partitions.Count > 0));
            }
            
            // In WinPE both lists start with the WinPE disk marked selected, the first other disk
            // becomes the Except* disk on each side, and the page jumps straight to the target
            // step.
            if (GlobalDataHelper.IsWinPE)
            {
                if (SourceDiskInfos.Count > 0 && TargetDiskInfos.Count > 0)
                {
                    SourceDiskInfos.First(p => p.Index == GlobalDataHelper.WinPEDiskIndex).IsSelected = true;
                    TargetDiskInfos.First(p => p.Index == GlobalDataHelper.WinPEDiskIndex).IsSelected = true;
                    ExceptSourceDiskInfo = SourceDiskInfos.First(p => p.Index != GlobalDataHelper.WinPEDiskIndex);
                    ExceptTargetDiskInfo = TargetDiskInfos.First(p => p.Index != GlobalDataHelper.WinPEDiskIndex);
                    ViewType = PartitionCloneViewType.TargetDiskSelectView;
                    RefreshSetDiskOrPartition();
                }
            }
            OnPartitionSelected(null);
        }

        /// <summary>
        /// 计算新的磁盘大小
        /// </summary>
        protected override void OnUpdateDiskInfo()
        {
            // Any exception is logged and swallowed, so the properties set before the failing step
            // keep their new values.
            try
            {
                // The base class refreshes its disk data first; everything below reads the
                // refreshed data.
                base.OnUpdateDiskInfo();

                // The hints are first reset to the generic text; they are replaced later only when
                // a clone target exists.
                HintString = GetLanguageValue("Clone PartitionHint");
                TaskBarHintString = GetLanguageValue("Clone PartitionHint");
                HintBottomString = GetLanguageValue("Clone PartitionHintBottom");
                #region 开启线程获取磁盘信息
                ExceptSelectPartition = null;

                // This local collection hides the field of the same name and is used only for the
                // Apple partition check.
                ObservableCollection<DiskInfo> diskInfoCollection = DataBaseHelper.GetDiskInfoCollection(IsOsGPT, UpdatePartInfoMode);
                // With no target partition, the null-conditional comparison yields null != GPT,
                // which is true, so the flag is also cleared when nothing is selected.
                if (TargetPartitionInfo?.Partition_type != PartitionType.GPT || TargetPartitionInfo?.Origin_partition_type == OriginPartitionType.Allocatable
                    || IsContainedApplePar(diskInfoCollection))
                {
                    IsGptTargetHasEndPartPS = false;
                }

                // The result feeds the retry check below, which decides whether the page offers to
                // search again for a partition already created in free space.
                bool restState = SourceTargetDiskInfo();

                //allot到没有分配的分区添加重试信息
                if ((TargetPartitionInfo != null && TargetPartitionInfo.IsAllocatableSpace || TargetPartitionInfo != null && TargetPartitionInfo.Origin_partition_type == OriginPartitionType.Allocatable))
                {
                    if (restState && GlobalDataHelper.TempInfoEntity.PartitionInfo != null)
                    {
                        IsPartitionExing = true;
                    }
                    else
                    {
                        IsPartitionExing = false;
                    }
                }
                else
                {
                    IsPartitionExing = false;
                }

                // FirstOrDefault gives null when every disk is selected or the list is empty, and
                // that null is passed on to the view.
                ExceptSourceDiskInfo = SourceDiskInfos.FirstOrDefault(p => p.IsSelected == false);
                ExceptTargetDiskInfo = TargetDiskInfos.FirstOrDefault(p => p.IsSelected == false);


                //非常规克隆需要更新源磁盘
                if (IsCloneSuccess)
                {
                    if (SourceDiskInfos.FirstOrDefault(p => p.IsSelected == true) != null)
                    {
                        CloneSourcePartition = CurrentCloneSource.First(p => p == CloneSourcePartition);
                    }

                    CloneTargetPartition = CurrentCloneTarget.First(p => p == CloneTargetPartition);


                    //克隆成功后至于非完整克隆时隐藏路径选择
                    if (!CloneTargetPartition.IsAllocatableSpace && CloneTargetPartition.Origin_partition_type != OriginPartitionType.Allocatable)
                    {
                        IsCloneLetterShow = false;
                    }

                }

                // Re-evaluated on each refresh so that IsConsistentSources follows the current
                // source partition.
                CheckConsistentSources();

                if (CloneTargetPartition != null)
                {
                    // The hint names the target drive, for example "D:" for mount point D.
                    HintString = GetLanguageValue("Clone PartitionHint_2", CloneTargetPartition.Mount_point + ":");
                    TaskBarHintString = GetLanguageValue("Clone PartitionHint_2", CloneTargetPartition.Mount_point + ":");
                }

                // Redraws both steps with the refreshed Except* values.
                RefreshSetDiskOrPartition();
                #endregion

            }
            catch (Exception ex)
            {
                //异常日志
                RegisterAndLog.log.Error("ClonePartitionPageVM", ex);
            }
        }

        /// <summary>
        /// Whether the source partition suits its disk under UEFI boot; the clone checks it before
        /// it starts.
        /// </summary>
        private void CheckConsistentSources()
        {
            // Starts from true, so the result reflects only the current source and a stale false
            // does not carry over.
            IsConsistentSources = true;
            #region //判断源盘与源分区类型一致性
            // Only checked under UEFI boot and only once a source partition has been chosen;
            // otherwise the flag stays true.
            if (SourcePartitionInfo != null && IsOsGPT)
            {
                List<DiskInfo> sourceDiskInfos = new List<DiskInfo>(SourceDiskInfos);

                foreach (DiskInfo item in sourceDiskInfos)
                {
                    // Only the entry whose index equals the source partition's owning disk is
                    // examined; an MBR partition on a GPT disk, for example, sets the flag to
                    // false.
                    if (SourcePartitionInfo.OwerDisk.Index != item.Index)
                    {
                        continue;
                    }
                    if (SourcePartitionInfo.IsMbrPartition && item.Dpt_type == PartitionTableType.GPT)
                    {
                        IsConsistentSources = false;
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// 刷新到操作步骤界面公共方法
        /// </summary>
        public void RefreshSetDiskOrPartition()
        {
            // The first call refreshes the data for the current mode, and the next two redraw each
            // step.
            ShowItemsSourceToView(UpdatePartInfoMode);
            // The target step gets the source disk first and the target disk last, and the source
            // step gets them swapped; ExceptSelectPartition is passed to both.
            ShowItemsSourceToView(PartitionCloneViewType.TargetDiskSelectView, ExceptSourceDiskInfo,
                ExceptSelectPartition, ExceptTargetDiskInfo);
            ShowItemsSourceToView(PartitionCloneViewType.SourceDiskSelectView, ExceptTargetDiskInfo, ExceptSelectPartition, ExceptSourceDiskInfo);
        }

        /// <summary>
        /// 选择源磁盘
        /// 通过选择源磁盘或源分区，重新布局数据库中的磁盘以及分区信息，从而展示目的磁盘界面
        /// </summary>
        /// <param name="sender">形参</param>
        public void OnSelectSourceDisk(object sender)
        {
            // The sender must be an object array holding the disk at index 0 and the partition at
            // index 1; the select-partition handlers build exactly that pair.
            object[] paramArrays = (object[])sender;
            // Choosing the source moves the page on to the target step.
            ViewType = PartitionCloneViewType.TargetDiskSelectView;
            UpdatePartInfoMode = UpdatePartInfoMode.MainPage;

            DiskInfo diskInfo = (DiskInfo)paramArrays[0];//上一个点击的磁盘
            ExceptSelectPartition = (PartitionInfo)paramArrays[1]; //上一个点击的分区

            //如果是磁盘
            if (ExceptSelectPartition is DiskInfo)
            {
                ExceptTargetDiskInfo = null;
            }

            ExceptSourceDiskInfo = diskInfo;
            RefreshSetDiskOrPartition();
        }

        /// <summary>
        /// 选择目标磁盘
        /// </summary>
        /// <param name="sender">形参</param>
        public void OnSelectTargetDisk(object sender)
        {
            // Mirror of OnSelectSourceDisk: it records the target side and switches to the source
            // step.
            object[] paramArrays = (object[])sender;
            ViewType = PartitionCloneViewType.SourceDiskSelectView;

            UpdatePartInfoMode = UpdatePartInfoMode.MainPage;
            //上一个点击的分区
            ExceptSelectPartition = (PartitionInfo)paramArrays[1];

            // Clicking a whole disk discards the disk chosen on the source step.
            if (ExceptSelectPartition is DiskInfo)
            {
                ExceptSourceDiskInfo = null;
            }
            //上一个点击的磁盘
            DiskInfo targetDiskInfo = (DiskInfo)paramArrays[0];

            ExceptTargetDiskInfo = targetDiskInfo;
            RefreshSetDiskOrPartition();
        }

        /// <summary>
        /// 选择源分区
        /// </summary>
        /// <param name="sender">形参</param>
        public void OnSelectSourcePartition(object sender)
        {
            // Any sender that is not a PartitionInfo is ignored; a partition is forwarded together
            // with its owning disk.
            if (sender is PartitionInfo partition)
            {
                OnSelectSourceDisk(new object[] { partition.OwerDisk, partition });
            }
        }

        /// <summary>
        /// 选择目标分区
        /// </summary>
        /// <param name="sender">形参</param>
        public void OnSelectTargetPartition(object sender)
        {
            // Only a PartitionInfo sender is handled; after recording it, the risk tip is shown
            // with the EmptyDiskToClone view type.
            if (sender is PartitionInfo partition)
            {
                OnSelectTargetDisk(new object[] { partition.OwerDisk, partition });
                CloneWindowHost.ShowDiskRiskTip(SourcePartitionDiskInfo, TargetPartitionDiskInfo, Dialogs.DiskRiskTipViewType.EmptyDiskToClone);
            }
        }

        /// <summary>
        /// 计算排除后的分区信息
        /// </summary>
        public void CalcExceptPartitionInfo()
        {
        }
        /// <summary>
        /// 克隆操作
        /// </summary>
        /// <param name="sourcePartitionInfo">源分区</param>
        /// <param name="targetPartitionInfo">目的分区</param>
        public void StartClonePartition(PartitionInfo sourcePartitionInfo, PartitionInfo targetPartitionInfo)
        {
            //开启补丁方式克隆
            SelectEntity.DestPath = GlobalDataHelper.TempInfoEntity.FileSystemName;
            // Logs both partitions as JSON together with the WinPE flag before anything starts.
            LogInfo.UILog(LogType.Info, "开始克隆操作：" + $"sourcePartitionInfo={JsonHelper.SerializeObjectToString(sourcePartitionInfo)},"
                + $"targetPartitionInfo={JsonHelper.SerializeObjectToString(targetPartitionInfo)}，PE环境：" + GlobalDataHelper.IsWinPE, "ClonePartitionPageVM");
            IsWriteFiveSecondLog = true;
            LogInfo.UILog(LogType.Info, "建议手动切换：" + GlobalDataHelper.TempInfoEntity.FileSystemName, "ClonePartitionPageVM");
            // Writes every partition currently in the database to the debug log, one JSON entry
            // each.
            DataBaseHelper.GetInfos<PartitionInfo>(p => true).ForEach(p => LogInfo.DebugUILog(LogType.Info, p.Jsonstring(), ""));
            // Human-readable descriptions of both partitions; the start offset and the size are
            // converted by ClientBaseHelper against the owning disk.
            Backup_Src = $"{sourcePartitionInfo.Mount_point}分区:" +
            $"是否目的分区: 否;" +
            $"磁盘序号：{sourcePartitionInfo.Index}," +
            $"分区序号：{sourcePartitionInfo.Index}," +
            $"分区起始偏移：{ClientBaseHelper.CreateBlockRelativeSectorLoacte(sourcePartitionInfo.OwerDisk.Index, sourcePartitionInfo.PartitionOffset)},," +
            $"分区大小：{ClientBaseHelper.CreateBlockSvaeSize(sourcePartitionInfo.OwerDisk.Index, sourcePartitionInfo.TotalSpace)}";
            Backup_Dest = $"{targetPartitionInfo.Mount_point}分区:" +
            $"是否目的分区: 是;" +
            $"磁盘序号：{targetPartitionInfo.Index}," +
            $"分区序号：{targetPartitionInfo.Index}," +
            $"分区起始偏移：{ClientBaseHelper.CreateBlockRelativeSectorLoacte(targetPartitionInfo.OwerDisk.Index, targetPartitionInfo.PartitionOffset)},," +
            $"分区大小：{ClientBaseHelper.CreateBlockSvaeSize(targetPartitionInfo.OwerDisk.Index, targetPartitionInfo.TotalSpace)}";

            #region 打点
            //打点迁移操作开始
            ReportUsedTotalMoteSteps(UsedTotalModuleType.MigrateData, sourcePartitionInfo, targetPartitionInfo);
            #endregion
            #region 获取迁移进度任务
            // Polling task: each ReadTask callback parses a CloneProgressInfo, scales its fraction
            // to a percentage and derives the speed; the loop keeps calling ReadTask until
            // Progress rounds to 100 or IsCloneSuccess turns true.
            Task.Run(() =>
            {
                new System.Threading.SpinWait().SpinOnce();
                do
                {
                    //获取大小
                    LibHelper.LogInfoLib.ReadTask((BaseLibCommunicationInfo<string> e) =>
                    {
                        CloneProgressInfo info = e.Data.JsonStringToEntity<CloneProgressInfo>();
                        Progress = info.Progress * 100;
                        double speed = 0;
                        // Before any progress the speed is 0; otherwise the bytes done are
                        // estimated as Progress / 100 of the target's TotalSpace, for example 25
                        // percent of 1000 is 250, and timed from ProcessStartTime.
                        speed = Progress <= 0 ? 0 : ClientBaseHelper.GetSpeed(DateTime.Now, ProcessStartTime, Progress / 100 * targetPartitionInfo.TotalSpace);
                        // NaN and infinite results are both shown as 0 so the speed text stays a
                        // plain number.
                        speed = double.IsNaN(speed) ? 0 : speed;
                        speed = double.IsInfinity(speed) ? 0 : speed;
                        MigratingSpeed = speed.GetSpeedString();
                    });
                }
                while (Convert.ToInt32(Progress) < 100 && !IsCloneSuccess);
            });
            #endregion

            // Success is only the starting value; the completion handler below sets the real
            // result.
            FailReslut = ErrorCode.Success;
            DriveLetterInfo driveLetterInfo = GlobalDataHelper.UseLetterInfo;
            // The helper process start data is built from both partitions and the global drive
            // letter state.
            ProcessInfo processInfo = new ProcessInfo { StartInfo = CreateCloneProcessInfo(sourcePartitionInfo, targetPartitionInfo, driveLetterInfo) };

            #region LibCommunicationInfo 参数及对象实例
            // Message for the clone helper: free-space targets set IsAllocatableSpaceToPartition;
            // IsMbrtoGpt needs UEFI and a selected MBR disk, and with no selected disk the null
            // comparison makes it false; cancelling is allowed only while the integer part of
            // Progress is at most 0 when this object is built; FilePath is the source's device id.
            BaseLibCommunicationSendInfo<ClonePipeMsgInfo> libSendMsgInfo = new BaseLibCommunicationSendInfo<ClonePipeMsgInfo>()
            {
                IsLog = true,
                MsgFrom = (int)LibMsgFromType.UIToLibCloneTool,
                MsgSendTo = (int)LibMsgFromType.LibCloneToolToUI,
                OperType = LibOperType.ClonePartition,
                TimeOut = MaxRunTimeOut,
                StringParam = $"进度是否从拔盘获取;{IsReadDiskRemoveProgress};进度大于0不允许取消",
                Data = new ClonePipeMsgInfo
                {
                    IsAllocatableSpaceToPartition = targetPartitionInfo.IsAllocatableSpace || targetPartitionInfo.Origin_partition_type == OriginPartitionType.Allocatable,
                    //1.是源磁盘不是IsTwoOptin
                    //2.4T硬盘是2个8T分区
                    //3.是源磁盘是移动硬盘
                    IsAllocatableOrTotalSpaceConverToG = IsTwoOptin || sourcePartitionInfo.TotalSpace == validateServiceInfo.MaxPanelSize || sourcePartitionInfo.IsRemovable,
                    IsMbrtoGpt = IsOsGPT && DataBaseHelper.GetInfo<DiskInfo>(p => p.IsSelected)?.Dpt_type == PartitionTableType.MBR,
                    IsAllowCancelCloneProcess = (int)Progress <= 0,
                    IsUEFIBootMode = IsOsGPT,
                    ProcessEntity = processInfo,
                    PartitionStyle = (int)GlobalDataHelper.TempInfoEntity.TargetDisk.Dpt_type,
                    IsGPTToMBRCanClone = ClientBaseHelper.IsGPTToMBRCanClone(),
                    FilePath = sourcePartitionInfo.Device_id
                }
            };
            #endregion

            #region 是否显示重新获取克隆分区下拉列表控件
            // A new clone hides the retry list shown for a partition already created in free
            // space.
            if (IsPartitionExing)
            {
                IsPartitionExing = false;
            }
            #endregion

            #region 跳转至进度界面

            //界面切换至克隆过程进度界面
            if (GlobalDataHelper.IsWinPE)
            {
                // In WinPE the page switches to its own progress step instead of notifying the
                // main window.
                ViewType = PartitionCloneViewType.ProcessShowView;
            }
            else
            {
                //用户开始克隆数据时记录
                SendMsgFromHomePageToMainWindow(MsgType.StartSelectSourcePartition);
                // Outside WinPE the operation is marked Running; OnStopClone and OnBackView later
                // check this state.
                CurrentOperateType = OperateType.Running;//点击执行时，操作状态设置为执行中
                // Byte range of the source: offset in 512-byte sectors and size in megabytes, so
                // offset 2048 and size 100 give 1,048,576 to 105,906,176.
                CalculateTotalByte(sourcePartitionInfo.PartitionOffset * 512, sourcePartitionInfo.PartitionOffset * 512 + sourcePartitionInfo.TotalSpace * 1024 * 1024);
                // Migrate_CopySize receives Total and Migrate_TotalSize receives Copy, both as
                // filled by CalculateTotalByte.
                Migrate_CopySize = Total;
                Migrate_TotalSize = Copy;
                // Registers the handler that turns an unhandled exception into an ExitAccount
                // message to the home page.
                new AppCatchExceptionHelper().CatchExceptionToSendMsgToHome(this, MsgType.ExitAccount);
            }
            #endregion
            #region 间隔计算速度和预计时间用到的
            // Cleared so that progress messages of this run are logged again in WinPE.
            IsFiveMinutesShow = false;
            #endregion

            #region 界面切换中状态

            new System.Threading.SpinWait().SpinOnce();

            // Recorded so that the back and exit paths can return this letter to the candidate
            // list.
            CurrCloneLetter = sourcePartitionInfo.Mount_point;

            // Second task: it starts the watchdog and reads the helper's messages until the end
            // message arrives.
            Task.Run(() =>
            {
                // Set before the timer exists so the first tick does not measure from an older
                // time.
                lockTimer = DateTime.Now;
                // Ticks every 5000 ms and keeps repeating until a handler disables it.
                lockDeley = new System.Timers.Timer()
                {
                    Interval = 5000,
                    AutoReset = true,
                    Enabled = true
                };
                lockDeley.Elapsed += (product, e) =>
                {
                    // Only in WinPE; since the timer ticks every 5 s, silence that starts right
                    // after a message is caught on a tick between 6 and 11 s later.
                    if (DateTime.Now - lockTimer > TimeSpan.FromSeconds(6) && GlobalDataHelper.IsWinPE)
                    {
                        // The timer is stopped first, so the failure message box appears only
                        // once.
                        lockDeley.Enabled = false;
                        FailReslut = ErrorCode.Migrate_Fail;
                        // Setting this to true also ends the progress polling loop.
                        IsCloneSuccess = true;
                        FloatWindow.FloatWindowDestory();
                        ShowMsgBox(MsgType.CloneDataFail);
                    }
                };

                #region 读取管道信息
                // The callback runs for each message the helper sends in reply to libSendMsgInfo.
                LibHelper.LogInfoLib.ReadTask((BaseLibCommunicationInfo<string> e) =>
                {
                    #region 判断克隆成不成功
                    // Evaluated for every message, so the flag can turn true or false again with
                    // each one.
                    IsCloneSuccess = IsSuccClone(e.Data, sourcePartitionInfo, targetPartitionInfo);
                    #endregion

                    #region 继续读取
                    // Fires for every progress message, full or not; only the helper's end message
                    // (success, or an empty one for a failure) falls through to the completion
                    // handling below.
                    if (!IsCloneSuccess && e.Data.Length != 0)
                    {
                        // Any progress message counts as a sign of life for the watchdog.
                        lockTimer = DateTime.Now;

                        // Outside WinPE nothing more is done for a progress message.
                        if (!GlobalDataHelper.IsWinPE)
                        {
                            return;
                        }

                        // After the end message has been handled, late progress messages do
                        // nothing more.
                        if (IsFiveMinutesShow)
                        {
                            return;
                        }

                        // Logs the elapsed minutes since ProcessStartTime before Read is called.
                        FormatHelper.ClientHintLog($"【克隆数据所需时间临时统计 = {(DateTime.Now - ProcessStartTime).TotalMinutes}分钟】", GuideHiddenInfo.Progress);
                        Read();
                        return;
                    }
                    #endregion

                    #region 读完之后的操作
                    // End of the run: this blocks further progress handling, stops the watchdog
                    // and marks the operation Completed.
                    IsFiveMinutesShow = true;
                    lockDeley.Enabled = false;
                    CurrentOperateType = OperateType.Completed;
                    //日志
                    LogInfo.UILog(LogType.Info,
                    FormatHelper.LibLogFileHintFormat
                    (
                    string.Format
                    (
                    "本次数据迁移分为两个阶段,\r\n第一个阶段拷贝数据，进度为源分区大小，将源数据写入目的分区(第一个阶段为耗时长的阶段:{0}秒\r\n第二阶段改写数据，这个阶段与数据量无关，耗时较短:{1}秒 ... 格式化分区",
                    (targetPartitionInfo.ParseCopyByte - sourcePartitionInfo.ParseCopyByte) / 1000,
                    copyDataTimeSpan.TotalSeconds
                    )
                    )
                    );
                    // Logs the file system format details produced by CreateFileSystemFormat.
                    LogInfo.FileSystemFormatLog(LogType.Info, CreateFileSystemFormat(), "ClonePartitionPageVM");

                    LogInfo.UILog(LogType.Info, "data clone end......", "ClonePartitionPageVM");

                    // Convert.ToInt32 rounds half to even, so 99.5 becomes 100 while 99.4 stays
                    // 99.
                    int state = Convert.ToInt32(Progress);

                    #region 是否克隆成功
                    // Success needs both the helper's verdict and a rounded progress of 100; a
                    // success message at 99.4 percent still takes the failure branch.
                    if (IsCloneSuccess && state == 100)
                    {
                        FailReslut = ErrorCode.Success;
                    }
                    else
                    {
                        // A LogOutSuccess code counts as a stop rather than a failure; the
                        // reported reason is "network blocked" when IsNetForbidden is set and
                        // "stopped by the user" otherwise.
                        if (ErrorCodeMsg == (int)ErrorCode.LogOutSuccess)
                        {
                            FailReslut = ErrorCode.LogOutSuccess;

                            if (IsNetForbidden)
                            {
                                //用户,迁移失败
                                SendDataByCapitalBaseTypeEnum.MirgrateFail(SelectEntity, "网络被阻止", sourcePartitionInfo, targetPartitionInfo);
                            }
                            else
                            {
                                //用户,迁移失败
                                SendDataByCapitalBaseTypeEnum.MirgrateFail(SelectEntity, " 用户手动停止", sourcePartitionInfo, targetPartitionInfo);
                            }

                        }
                        else
                        {
                            // Any other ending is reported as a failed clone, which also replaces
                            // the Migrate_Fail set by the watchdog.
                            FailReslut = ErrorCode.Migrate_Fail;
                            //用户,迁移失败
                            SendDataByCapitalBaseTypeEnum.MirgrateFail(SelectEntity, "克隆未成功", sourcePartitionInfo, targetPartitionInfo);
                        }
                    }
                    #endregion

                    #region 向数据库添加克隆进度
                    // The stored progress is only raised: nothing is written when the target is
                    // missing from the database or the new state is not above ProcessValue.
                    PartitionInfo target = DataBaseHelper.GetInfo<PartitionInfo>(p => p == targetPartitionInfo);

                    if (target != null && state > target.ProcessValue)
                    {
                        //问题单023313:克隆硬盘时克隆进度重置为0
                        if (targetPartitionInfo.ModuleID == ModuleIdType.CloneDisk)
                        {
                            // For the CloneDisk module the stored progress is forced to 0.
                            target.ProcessValue = 0;
                        }
                        else
                        {
                            // Stores Progress unchanged, for example 87.5.
                            target.ProcessValue = (Progress * 1000) / 1000;
                        }
                    }
                    #endregion

                    #region 信息打印克隆结束
                    #region 检查是否该隐藏克隆结束
                    // The failure end marker is logged when the message is not Operation_Succeeded
                    // and progress rounds below 100.
                    if (e.Data != "Operation_Succeeded" && Convert.ToInt32(Progress) < 100)
                    {
                        FormatHelper.ClientHintLog("【克隆失败信息结束】", GuideHiddenInfo.Progress);
                    }

                    #region 操作后日志记录
                    // Pushes the logs under a new random id together with the success flag.
                    Feedback_BL.AutoPushLogToServer(Guid.NewGuid().ToString(), IsCloneSuccess, false,
                        (int)HomeButtonToRegisterDialog.激活按钮);
                    #endregion
                    #endregion

                    #region 如果用户ID为空，则随机生成GUID作为该机器的ID
                    // Gives the machine an id of 32 hex digits, a GUID without its hyphens, when
                    // none is set yet.
                    if (GlobalDataHelper.TempInfoEntity.UserID == null)
                    {
                        GlobalDataHelper.TempInfoEntity.UserID = System.Guid.NewGuid().ToString().Replace("-", "");
                    }
                    #endregion

                    #region 多次失败用户升级弹窗
                    // Passes the copied bytes and the source size in bytes (megabytes times 1024 *
                    // 1024) to the repeated-failure hint.
                    CloneHelper.HIntFailOp(sourcePartitionInfo.CopyedBytes, sourcePartitionInfo.TotalSpace * 1024 * 1024);

                    #endregion

                    #region 打点迁移操作结束

                    // Success is reported as MigrateData and anything else as FailInfo, each
                    // between two ResetPassBoxData calls.
                    if (IsCloneSuccess)
                    {
                        CommonServiceInfo.ResetPassBoxData();
                        ReportUsedTotalMoteSteps(UsedTotalModuleType.MigrateData, sourcePartitionInfo, targetPartitionInfo);
                        CommonServiceInfo.ResetPassBoxData();
                    }
                    else
                    {
                        CommonServiceInfo.ResetPassBoxData();
                        ReportUsedTotalMoteSteps(UsedTotalModuleType.FailInfo, sourcePartitionInfo, targetPartitionInfo);
                        CommonServiceInfo.ResetPassBoxData();
                    }
                    #endregion
                    #region 克隆完成后操作

                    // The agency update runs on the thread pool, so the rest of the completion
                    // handling does not wait for it.
                    ThreadPool.QueueUserWorkItem((a) =>
                    {

                        CommonServiceInfo.ToPollAngencyUpdate_BL(true, true, SelectEntity, sourcePartitionInfo.Jsonstring(), targetPartitionInfo.Jsonstring());
                    });

                    #region 隐藏悬浮窗
                    FloatWindow.FloatWindowDestory();
                    #endregion

                    #region 进度界面隐藏
                    // Hides the progress view for the helper process of this run.
                    ShowFinishProcess(processInfo);
                    #endregion

                    // In WinPE, after a successful clone into an existing partition rather than
                    // free space, the block device list is recreated to refresh the disks.
                    if (IsCloneSuccess)
                    {
                        //问题单029760
                        if (!targetPartitionInfo.IsAllocatableSpace
                        && targetPartitionInfo.Origin_partition_type != OriginPartitionType.Allocatable && GlobalDataHelper.IsWinPE)
                        {
                            CmpHelper.ClientIOOper(LibIO.IOMsgType.BlockFullReCreate, "刷新磁盘");
                        }

                    }

                    #region 克隆成功后更新磁盘信息
                    // Reloads the disk data so the lists and the clone source and target reflect
                    // the result.
                    OnUpdateDiskInfo();
                    #endregion
                    #region 发送成功与否失败至首页
                    // Success and Migrate_Fail notify the main window, LogOutSuccess sends
                    // nothing, and the two failure branches also log the failure end marker.
                    switch (FailReslut)
                    {
                        case ErrorCode.Success:
                            SendMsgFromHomePageToMainWindow(MsgType.CloneDataSuccess);
                            break;

                        case ErrorCode.EquipmentLibSuccess:
                            FormatHelper.ClientHintLog("【克隆失败信息结束】", GuideHiddenInfo.Progress);
                            break;

                        case ErrorCode.LogOutSuccess:
                            break;

                        case ErrorCode.Migrate_Fail:
                            SendMsgFromHomePageToMainWindow(MsgType.CloneDataFail);
                            FormatHelper.ClientHintLog("【克隆失败信息结束】", GuideHiddenInfo.Progress);

                            break;
                        default:
                            break;
                    }
                    #endregion
                    #endregion

                    #endregion
                    #endregion
                }, libSendMsgInfo);
                #endregion
            });
            #endregion
        }

        /// <summary>
        /// 计算主引导记录分区
        /// </summary>
        /// <param name="targetPart">目标分区</param>
        public void CalcMBRPartition(PartitionInfo targetPart)
        {
            // A primary partition is left unchanged; only other types are reassigned.
            if (targetPart.DrivePartitionShortType == ShortPartitionType.Primary)
            {
                return;
            }

            // Looks up the owning disk in the database so its current primary count is used.
            DiskInfo diskInfo = DataBaseHelper.GetInfo<DiskInfo>(p => p.Index == targetPart.OwerDisk.Index);
            // With fewer than four primaries and exactly one displayed logical partition on the
            // disk, the target becomes primary.
            if (diskInfo.DisplayPrimaryCount < 4 && DataBaseHelper.GetExountByExpressInt<PartitionInfo>
                (p => p.OwerDisk.Index == diskInfo.Index && p.IsDisplayPartition && p.DrivePartitionShortType == ShortPartitionType.Logical) == 1)
            {
                targetPart.Origin_partition_type = OriginPartitionType.PrimarySpace;
                targetPart.DrivePartitionShortType = ShortPartitionType.Primary;
            }
            else if (diskInfo.DisplayPrimaryCount < 4 && diskInfo.IsHaveAllocatable)
            {
                targetPart.Origin_partition_type = OriginPartitionType.PrimarySpace;
                targetPart.DrivePartitionShortType = ShortPartitionType.Primary;
            }
            else if (diskInfo.DisplayPrimaryCount < 4 && DataBaseHelper.GetExountByExpressInt<PartitionInfo>
                (p => p.OwerDisk.Index == diskInfo.Index && p.Origin_partition_type == OriginPartitionType.Allocatable) > 0)
            {
                targetPart.Origin_partition_type = OriginPartitionType.PrimarySpace;
                targetPart.DrivePartitionShortType = ShortPartitionType.Primary;
            }
            else if (diskInfo.DisplayPrimaryCount == 4
                && DataBaseHelper.GetExountByExpressInt<PartitionInfo>(p => p.OwerDisk.Index == diskInfo.Index) == 4)
            {
                targetPart.Origin_partition_type = OriginPartitionType.ExtendedSpace;
                targetPart.DrivePartitionShortType = ShortPartitionType.Extend;
            }
            else
            {
                // Every other layout is rejected: for example, three primaries plus two logicals
                // and no free space matches none of the branches and throws.
                throw new Exception("This partitionInfo Can not Clone");
            }
        }

        /// <summary>
        /// 取消迁移
        /// </summary>
        public void OnStopClone()
        {
            // In the error state, stopping just leaves through OnGoTo.
            if (CurrentOperateType == OperateType.Error)
            {
                OnGoTo();
                return;
            }

            // Finds a selected logical partition with a non-empty PartDoc and formats its copied
            // bytes in G; any result other than "1", including no such partition (null is not
            // "1"), stops the process file from being deleted.
            if (DataBaseHelper.GetInfo<PartitionInfo>(p => p.DrivePartitionShortType == ShortPartitionType.Logical && p.IsSelected && p.PartDoc != null && p.PartDoc.Count != 0)
            ?.CopyedBytes.AdjusteBlock().ParseByteToString('G', false) != "1")
            {
                GlobalDataHelper.IsCanDeleteProcessFile = false;
            }

            base.OnBack();
        }

        /// <summary>
        /// 更新进度
        /// </summary>
        /// <param name="info">信息</param>
        public void UpdateprogressInfo(CloneProgressInfo info)
        {
            // Copies the helper's cloned size and converts its fraction to a percentage.
            CopyedBytes = info.ClonedSize;
            Progress = info.Progress * 100;

            // A NaN fraction, such as one from 0 / 0, is shown as 0 percent.
            if (double.IsNaN(Progress))
            {
                Progress = 0;
            }

            // targetPartitionInfo here is the field behind TargetPartitionInfo; its size in
            // megabytes is converted to bytes for the log.
            FormatHelper.ClientHintLog
            (
            "【克隆速度："
            + "{" + MigratingSpeed + "}"
            + "数据大小：{" + ClientBaseHelper.GetBytesReadable(targetPartitionInfo.TotalSpace * 1024 * 1024) + "}"
            + "已复制大小：{" + ClientBaseHelper.GetBytesReadable(CopyedBytes) + "}" + "】",
            GuideHiddenInfo.Progress
            );
            // Logs the elapsed time, the estimated remaining time and the percentage.
            FormatHelper.ClientHintLog
            (
            "【克隆所需时间统计 = {" + GetTakeupTime(DateTime.Now, ProcessStartTime) + "};\r\n"
            + "预计完成时间统计 = {" + ClientBaseHelper.GetNeedTime(Progress, DateTime.Now, ProcessStartTime) + "};\r\n"
            + "进度 = {" + Progress + "%" + "}】",
            GuideHiddenInfo.Progress
            );

        }

        /// <summary>
        /// 开始逻辑卷克隆
        /// </summary>
        public void OnStartPartitionClone()
        {
            // A target taken from free space goes through the retry search below; an existing
            // partition is cloned directly.
            if (TargetPartitionInfo.IsAllocatableSpace || TargetPartitionInfo.Origin_partition_type == OriginPartitionType.Allocatable)
            {
                // The search only runs when a partition created in free space is expected and
                // TempInfoEntity holds one.
                if (IsPartitionExing && GlobalDataHelper.TempInfoEntity.PartitionInfo != null)
                {
                    #region 查找分区
                    // The loop runs while the target is still valid, retries remain and the user
                    // has not cancelled.
                    bool isVaild = true;
                    RetryTimes = GlobalDataHelper.RetryTimes;
                    while (isVaild && RetryTimes > 0 && !GlobalDataHelper.IsCancelOperate())
                    {
                        DiskInfo diskInfo = DataBaseHelper.GetInfo<DiskInfo>(p => p.Index == TargetPartitionInfo.OwerDisk.Index);
                        // Counts displayed primaries plus every extended partition, since && binds
                        // tighter than ||; at four, it waits 5 s and loops again without using up
                        // a retry.
                        if (diskInfo.DisplayPrimaryCount == 4
                        && DataBaseHelper.GetExountByExpressInt<PartitionInfo>
                        (
                        p => p.OwerDisk.Index == diskInfo.Index &&
                        (p.IsDisplayPartition && p.DrivePartitionShortType
                        == ShortPartitionType.Primary || p.DrivePartitionShortType == ShortPartitionType.Extend)
                        ) == 4)
                        {
                            //读取目的分区时因为4个主分区存在没有allot分区会跳出while循环从而会导致没有读取，在此处断言及时跳出
                            FormatHelperClass.ThreadSleep(5000);
                            continue;
                        }
                        ReadDiskLibProto readDiskLibProto;
                        try
                        {
                            // A read failure is logged and ends the whole method.
                            readDiskLibProto = HardwareHelper.ReadDisk(GlobalDataHelper.DeletePartSectorCount);
                        }
                        catch (Exception ex)
                        {
                            LogInfo.UILog(LogType.Info, "读取磁盘发生异常:" + ex.Message, "ClonePartitionPageVM");
                            return;
                        }



                        // If the logical drive numbers read back do not include the target's disk
                        // index, the page switches to disk-select mode, reports the state, undoes
                        // one guide click and reloads.
                        if (!ReadAdviceClient.ReadLogicalDriveNumber(diskInfo.Index, 0, readDiskLibProto)
                            .Exists(p => p == TargetPartitionInfo.OwerDisk.Index))

                        {
                            LogInfo.UILog(LogType.Info, "恢复后重新读取磁盘内容的有效性不存在需要的:重试总数" + RetryTimes, "ClonePartitionPageVM");
                            isVaild = false;
                            UpdatePartInfoMode = UpdatePartInfoMode.DiskSelect;
                            ReportMachineInfo.Uping(true, (int)UpdateHardWareHelper.IndexType.CloneDisPart, "isPartitionExing=IsFalse;UpdatePartInfoMode=DiskSelect", "", "", "OnStartPartitionClone");
                            LogInfo.UILog(LogType.Info, "IsPartitionExing=False IsFalse;UpdatePartInfoMode=DiskSelect!!!", "ClonePartitionPageVM");
                            GlobalDataHelper.PublicGuideClickNextCount--;
                            OnPageLoaded();
                            break;
                        }
                        else
                        {
                            // Otherwise it waits 2 s and uses up one retry.
                            FormatHelperClass.ThreadSleep(2000);
                            RetryTimes--;
                        }
                    }
                    #endregion
                }
            }
            else
            {
                StartClonePartition(CloneSourcePartition, CloneTargetPartition);
            }
        }

        /// <summary>
        /// 重试检查
        /// </summary>
        private void RetryCheckTargetPartition()
        {
            // Single-pass form of the search in OnStartPartitionClone, using the shared
            // RetryTimes.
            DiskInfo diskInfo = DataBaseHelper.GetInfo<DiskInfo>(p => p.Index == TargetPartitionInfo.OwerDisk.Index);
            // Four primary or extended partitions make it wait 5 s and return without reading the
            // disk.
            if (diskInfo.DisplayPrimaryCount == 4
            && DataBaseHelper.GetExountByExpressInt<PartitionInfo>
            (p => p.OwerDisk.Index == diskInfo.Index
            && (p.IsDisplayPartition
            && p.DrivePartitionShortType == ShortPartitionType.Primary || p.DrivePartitionShortType == ShortPartitionType.Extend)) == 4)
            {
                //读取目的分区时因为4个主分区存在没有allot分区会跳出while循环从而会导致没有读取，在此处断言及时跳出
                Thread.Sleep(5000);
                return;
            }

            // Unlike OnStartPartitionClone, a read failure here is not caught.
            ReadDiskLibProto readDiskLibProto = HardwareHelper.ReadDisk(GlobalDataHelper.DeletePartSectorCount);
            if (!ReadAdviceClient.ReadLogicalDriveNumber(diskInfo.Index, 0, readDiskLibProto)
                .Exists(p => p == TargetPartitionInfo.OwerDisk.Index))
            {
                // A missing target disk index resets IsPartitionExing, switches to disk-select
                // mode and reloads the page.
                LogInfo.UILog(LogType.Info, "恢复后重新读取磁盘内容的有效性不存在需要的:重试总数" + RetryTimes, "ClonePartitionPageVM");
                IsPartitionExing = false;
                UpdatePartInfoMode = UpdatePartInfoMode.DiskSelect;
                ReportMachineInfo.Uping(true, (int)UpdateHardWareHelper.IndexType.CloneDisPart, "isPartitionExing=IsFalse;UpdatePartInfoMode=DiskSelect", "", "", "OnStartPartitionClone");
                LogInfo.UILog(LogType.Info, "IsPartitionExing=False IsFalse;UpdatePartInfoMode=DiskSelect!!!", "ClonePartitionPageVM");
                GlobalDataHelper.PublicGuideClickNextCount--;
                OnPageLoaded();
            }
            else if (RetryTimes != 3 && RetryTimes > 0)
            {
                Thread.Sleep(2000);
                RetryTimes--;
            }
        }

        /// <summary>
        /// 扫描时间
        /// </summary>
        private void ScanDiskTime()
        {
            // Logs DeletePartSectorCount as a number of seconds and passes the same value to
            // ReadDisk.
            LogInfo.UILog(LogType.Info, "扫描磁盘，所需：" + GlobalDataHelper.DeletePartSectorCount + "秒", "ClonePartitionPageVM");
            //等待windows识盘完成
            HardwareHelper.ReadDisk(GlobalDataHelper.DeletePartSectorCount);
        }

        /// <summary>
        /// 切换界面
        /// </summary>
        /// <returns>返回是否操作成功</returns>
        private bool SwitchViewState()
        {
            // If the window style change fails, the step states are left untouched.
            bool result = ChangeWindowStyle();

            if (!result)
            {
                return result;
            }

            // A null or empty step list makes the method return the style result unchanged.
            if (ViewSwitchInfoList == null || ViewSwitchInfoList.Count <= 0)
            {
                return result;
            }

            #region 设置激活状态
            // All steps are deactivated first, so at most the one matching ViewType is active;
            // IsShow is only ever set to true here.
            ViewSwitchInfoList.ForEach(p => p.IsActivity = false);
            switch (this.ViewType)
            {
                case Models.PartitionCloneViewType.SourceDiskSelectView:
                    ViewSwitchInfoList[(int)Models.PartitionCloneViewType.SourceDiskSelectView].IsActivity = true;
                    ViewSwitchInfoList[(int)Models.PartitionCloneViewType.SourceDiskSelectView].IsShow = true;
                    LogInfo.UILog(LogType.Info, "克隆－分区－" + "源分区克隆", "ClonePartitionPageVM");
                    break;

                case Models.PartitionCloneViewType.TargetDiskSelectView:
                    ViewSwitchInfoList[(int)Models.PartitionCloneViewType.TargetDiskSelectView].IsActivity = true;
                    ViewSwitchInfoList[(int)Models.PartitionCloneViewType.TargetDiskSelectView].IsShow = true;
                    LogInfo.UILog(LogType.Info, "克隆－分区－" + "目标磁盘分区空间选择", "ClonePartitionPageVM");
                    break;

                case Models.PartitionCloneViewType.ProcessShowView:
                    ViewSwitchInfoList[(int)Models.PartitionCloneViewType.ProcessShowView].IsActivity = true;
                    ViewSwitchInfoList[(int)Models.PartitionCloneViewType.ProcessShowView].IsShow = true;
                    break;

                default:
                    break;
            }
            #endregion

            return result;
        }

        /// <summary>
        /// 返回上一个界面
        /// </summary>
        private void OnBackView()
        {
            switch (ViewType)
            {
                case Models.PartitionCloneViewType.TargetDiskSelectView:
                    {
                        // On the target step, an Apple partition blocks going back and shows a
                        // message instead.
                        if (IsContainedApplePar())
                        {
                            ShowMsgBox(MsgType.IsAppleSys);
                        }
                        else
                        {
                            SendMsgFromPageToMainPage(MsgType.BackMainPageFromCloneTargetPage);
                        }
                    }
                    break;

                case Models.PartitionCloneViewType.ProcessShowView:
                    // In the error state it leaves through OnGoTo or the main-page message,
                    // without stopping anything.
                    if (CurrentOperateType == OperateType.Error)
                    {
                        //返回界面就是主界面
                        PartitionCloneViewType viewType = this.ViewType;
                        if (viewType == Models.PartitionCloneViewType.TargetDiskSelectView)
                        {
                            SendMsgFromPageToMainPage(MsgType.BackMainPageFromCloneTargetPage);
                        }
                        else
                        {
                            OnGoTo();
                        }
                    }
                    else
                    {
                        // During a running clone, going back stops it and returns its drive letter
                        // to the candidates.
                        OnStopClone();
                        GlobalDataHelper.UseLetterInfo.UsedLetter.Remove(CurrCloneLetter);
                        GlobalDataHelper.UseLetterInfo.CandidateLetter.Add(CurrCloneLetter);
                    }

                    break;

                default:
                    // The source step and any other view use the base class's back handling.
                    base.OnBack();
                    break;
            }
        }

        /// <summary>
        /// 向主窗口发送消息
        /// </summary>
        /// <param name="e"></param>
        private void SendMsgFromPageToMainPage(MsgType e)
        {
            // The step list is cleared before the page is left.
            ViewSwitchInfoList.ClearEitityList();

            // The letter is returned only if a clone recorded one.
            if (CurrCloneLetter != null)
            {
                GlobalDataHelper.UseLetterInfo.UsedLetter.Remove(CurrCloneLetter);
                GlobalDataHelper.UseLetterInfo.CandidateLetter.Add(CurrCloneLetter);
                CmpLogHelper.LogDrivertLetter(LogType.Info, "ClonePartitionPageVM", true, CurrCloneLetter + "被移除");
            }

            // The message is sent first, then the float window is closed.
            SendMsgFromHomePageToMainWindow(e);
            FloatWindow.FloatWindowDestory();
        }

        /// <summary>
        /// 发送模块返回消息
        /// </summary>
        /// <param name="e"></param>
        private void OnModuleMsg(MsgType e)
        {
            switch (e)
            {
                case MsgType.BackMainPageFromDiskChoiceDynamicSpace:
                    OnGoTo();
                    break;
                case MsgType.UpdateUIThread:
                    // Disk refreshes are ignored while an operation is in progress.
                    if (IsProgressing)
                    {
                        return;
                    }

                    // Reloads the disks, rebuilds the page, then redraws the current step with the
                    // kept selection.
                    OnUpdateDiskAndPart();
                    OnPageLoaded();
                    ShowItemsSourceToView(ViewType, ExceptSourceDiskInfo, SelectedPartitionInfo, ExceptTargetDiskInfo);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 配置返回定向
        /// </summary>
        /// <param name="e"></param>
        private void OnViewSwitch(ViewSwitchInfo e)
        {
            #region 设置导航条状态、导航条文字提示
            // Previous shows the source step and Current shows the target step; any other state
            // asks for confirmation.
            if (e.PageState == PageState.Previous)
            {
                ViewType = PartitionCloneViewType.SourceDiskSelectView;
                ShowItemsSourceToView(PartitionCloneViewType.SourceDiskSelectView, ExceptSourceDiskInfo,
                ExceptSelectPartition, ExceptTargetDiskInfo);
            }
            else if (e.PageState == PageState.Current)//当前页面的hanlder
            {
                ViewType = PartitionCloneViewType.TargetDiskSelectView;
                ShowItemsSourceToView(PartitionCloneViewType.TargetDiskSelectView, ExceptSourceDiskInfo,
                ExceptSelectPartition, ExceptTargetDiskInfo);
            }
            else
            {
                // Copies the step's tip icon, when there is one, before the message box is shown.
                if (e.TipMsg != null)
                {
                    CurrentInfo.TipMsg = (MessageIcon)e.TipMsg;
                }

                // Next asks whether to go back to the main page; any other state asks to confirm
                // the clone.
                MessageBoxResult tempResult = ShowMsgBox(e.PageState == PageState.Next ? MsgType.BackMainPageFromCloneView : MsgType.CloneDataCliked);

                if (tempResult == MessageBoxResult.OK)
                {
                    // Confirming Next leaves for the main page without cloning.
                    if (e.PageState == PageState.Next)
                    {
                        SendMsgFromPageToMainPage(MsgType.BackMainPageFromCloneView);
                        return;
                    }

                    // Re-checked right before cloning so a source that no longer matches its disk
                    // is refused.
                    CheckConsistentSources();
                    if (IsConsistentSources == false)
                    {
                        ShowMsgBox(MsgType.GPTSourceDiskContainsMBRPartition);
                        return;
                    }


                    // Starts the clone with the stored clone source and target partitions.
                    StartClonePartition(CloneSourcePartition, CloneTargetPartition);
                }
            }
            #endregion
        }

        /// <summary>
        /// 克隆成功专属高级认证提示弹窗
        /// </summary>
        /// <param name="e"></param>
        private void ShowAdvanceCertification(MsgType e)
        {
            // Builds one entry for the source and one for the target, each with its size converted
            // from megabytes and a type label looked up by Partition_type.
            List<MacInof> sourcePartitionInfos = new List<MacInof>()
            {
                new MacInof()
                {
                    MacName = SourcePartitionInfo.Mount_point,
                    LenName = ClientBaseHelper.GetDiskTotalSpace(SourcePartitionInfo.TotalSpace * 1024 * 1024) + "（"+ElToBLAdvice.Find(p=>p.LanguageContentKey == SourcePartitionInfo.Partition_type.ToString()).CurrentLanguageContent+"）",
                    SerialNumber = "磁盘序号：" + SourcePartitionInfo.OwerDisk.Index + " 分区序号：" + SourcePartitionInfo.Index
                },
                new MacInof()
                {
                    MacName = TargetPartitionInfo.Mount_point,
                    LenName = ClientBaseHelper.GetDiskTotalSpace(TargetPartitionInfo.TotalSpace * 1024 * 1024)+
                     "（"+ElToBLAdvice.Find(p=>p.LanguageContentKey == SourcePartitionInfo.Partition_type.ToString()).CurrentLanguageContent+
                     (IsFullCloneInfo.FirstOrDefault().Value ? string.Empty : "，"+GetLanguageValue("AvailableLeftSpace"))+"）",
                    SerialNumber = "磁盘序号：" +
                     TargetPartitionInfo.OwerDisk.Index + " 分区序号：" + TargetPartitionInfo.Index
                }
            };

            // Logs the Migrate sizes, which are treated as megabytes.
            FormatHelper.ClientHintLog
            (
            "【已存储分区大小小于已存储文件大小，已复制空间："
            + "{" + ClientBaseHelper.GetDiskTotalSpace(Migrate_CopySize * 1024 * 1024) + "}"
            + "源分区大小：{" + ClientBaseHelper.GetDiskTotalSpace(Migrate_TotalSize * 1024 * 1024) + "}" + "】"
            );

            // Shows the certification dialog with both entries for the given message type.
            AdvanceCerification(sourcePartitionInfos, e);
        }

        /// <summary>
        /// 交互逻辑卷克隆流程
        /// </summary>
        private void StartLogicalClone()
        {
            // Without a mixed disk there is a single clone path. Otherwise every selected
            // partition other than the source itself is cloned from the source.
            if (!DataBaseHelper.IsMixDisk)
            {
                LogInfo.UILog(LogType.Info, "OnStartPartitionClone Test：" + TargetPartitionInfo.Jsonstring(), "ClonePartitionPageVM");
                OnStartPartitionClone();
                return;
            }

            // Only partitions that are selected and are not the source are visited.
            foreach (PartitionInfo partitionInfo in DataBaseHelper.GetInfos<PartitionInfo>(p => p.IsSelected && p != SourcePartitionInfo))
            {
                if (partitionInfo == SourcePartitionInfo)
                {
                    LogInfo.UILog(LogType.Info, "StartClonePartition Test：" + SourcePartitionInfo.Jsonstring(), "ClonePartitionPageVM");
                    StartClonePartition(SourcePartitionInfo, partitionInfo);
                    continue;
                }


                // A partition is cloned from the source when the source's disk is not among the
                // MBR disks; otherwise only a UI start entry is logged.
                if (!NotContainMbrSystemDiskInfos.Contains(DataBaseHelper.GetInfo<DiskInfo>(p => p.Index == SourcePartitionInfo.OwerDisk.Index)))
                {
                    LogInfo.UILog(LogType.Info, "StartClonePartition Test：" + SourcePartitionInfo.Jsonstring(), "ClonePartitionPageVM");
                    StartClonePartition(SourcePartitionInfo, partitionInfo);
                    continue;
                }

                CmpLogHelper.LogUIStart(LogType.Info, "ClonePartitionPageVM");
            }
        }

        private void OnCloneMsg(MsgType e)
        {
            // StopCloneData stops the clone, the two exit messages report an account failure, and
            // anything else is forwarded to the main page.
            switch (e)
            {
                case MsgType.StopCloneData:
                    OnStopClone();
                    break;
                case MsgType.ExitCloneInConnection:
                case MsgType.ExitAccount:
                    SendMsgFromHomePageToChangeUserInfoWindow(MsgType.CloneDataAccountFail, MsgType.BackFromExitAccoutPage);

                    // Only a connection exit also logs that the task must be resubmitted and hides
                    // the float window.
                    if (e == MsgType.ExitCloneInConnection)
                    {
                        FormatHelper.ClientHintLog("【迁移任务需要重新提交】", GuideHiddenInfo.Progress);
                        HideFloatWindow();
                    }

                    break;
                default:
                    // Forwarding clears the step list and releases the clone letter before the
                    // message is sent.
                    SendMsgFromPageToMainPage(e);
                    break;
            }
        }

        /// <summary>
        /// 返回分页界面
        /// </summary>
        private void BackToPage()
        {
            // The float window is closed first, whichever way the page is left.
            FloatWindow.FloatWindowDestory();
            // A failed run on the progress step leaves through OnGoTo; anything else uses
            // OnBackView.
            if (ViewType == PartitionCloneViewType.ProcessShowView && CurrentOperateType == OperateType.Error)
            {
                OnGoTo();
                return;
            }
            OnBackView();
        }

        /// <summary>
        /// 发送成功消息
        /// </summary>
        private void SendSuccessMsg()
        {
            // Closes the float window, registers the exception-to-ExitAccount handler, then leaves
            // through OnGoTo.
            FloatWindow.FloatWindowDestory();
            new AppCatchExceptionHelper().CatchExceptionToSendMsgToHome(this, MsgType.ExitAccount);
            OnGoTo();
        }
        #endregion
    }
}
