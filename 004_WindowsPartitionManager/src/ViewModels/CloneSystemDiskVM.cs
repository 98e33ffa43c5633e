/*
 * Drives the whole-disk clone page: it takes the disk list from the shared service, derives the
 * source and target candidates, builds a preview of the target, and then launches and follows a
 * clone. StartCloneDisk prepares an empty target with a new partition table, runs the MBR style
 * check, the GUID step and the SilentCopy state check, and then starts the copy and watches its
 * progress. Callbacks from the base library report failure, completion or a message; they set
 * CloneStatus and clear the IsLoad busy flag. Stop and restart requests are routed on CloneStatus
 * onto background tasks. m_SourceDiskInfos[0] serves as the source disk throughout, and IsLoad
 * guards every entry point against re-entry.
 */
using BugSplatDotNet;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using WindowsPartitionManager.Controls;
using TS.MvvmLight.Command;
using WindowsPartitionManager.Helper;
using TS.Language;
using WindowsPartitionManager.Language;
using WindowsPartitionManager.Models;
using System.Threading.Tasks;

namespace WindowsPartitionManager.ViewModels
{
    public partial class CloneSystemDiskVM : PageVMBase
    {
        /// <summary>
        /// Set just before the clone is launched; OnCloneCompleted subtracts it from the current
        /// time to report the elapsed seconds.
        /// </summary>
        private DateTime m_CloneStartTime;
        private Dictionary<long, string> diskSign;
        #region Fields
        /// <summary>
        /// Filled by ParseCloneDiskNumbers with the "\\.\PhysicalDrive" prefix removed. It is
        /// passed to SetCloneDiskGUID and compared with disk indexes when the OS clone flag is
        /// worked out.
        /// </summary>
        private string srcPhysicalNum = "";
        private string destPhysicalNum = "";
        /// <summary>
        /// Filled by ParseCloneDiskNumbers after removing "PhysicalDrive", so "PhysicalDrive3"
        /// gives 3. It goes to StartDiskClone or LocateForDiskClone together with destDiskNum.
        /// </summary>
        private int srcDiskNum = 0;
        /// <summary>
        /// Total size of the disk whose index matches srcDiskNum, or 0 when none matches.
        /// OnCloneCompleted skips the progress report when it is 0.
        /// </summary>
        private long srcDiskSpace = 0;
        private int destDiskNum = 0;
        private bool isOSLetterExsit = true;
        private bool isPartitionCountSupport = true;
        private int m_SystemVersion = 0;
        private long m_CloneByteSpace = 0;
        private long m_TotalByteSpace = 0;
        public double FrontTotalSize { get; set; } = 0.0;
        public double BackTotalSize { get; set; } = 0.0;
        public List<PartitionInfo> FrontUnlocatePart = new List<PartitionInfo>();
        public List<PartitionInfo> BackUnlocatePart = new List<PartitionInfo>();
        private double m_UsedSpaceNeed = 0;
        private double m_UnUsedSpace = 0;
        /// <summary>
        /// Becomes true on a background task after the clone starts and false after a stop.
        /// RestartAfterClone reads it together with IsLoad to decide whether to set the reboot
        /// flag.
        /// </summary>
        private bool m_IsStartClone = false;
        private bool m_IsDataLost = false;

        private bool m_IsLoad;
        /// <summary>
        /// Busy flag for the whole page. It is set when StartCloneDisk begins and cleared on every
        /// early exit, on failure, on completion and on stop. The commands and the refresh check it
        /// so that clicks and disk updates are ignored while a clone is in progress.
        /// </summary>
        private bool IsLoad
        {
            get => m_IsLoad;
            set
            {
                m_IsLoad = value;
                RaisePropertyChanged(nameof(IsLoad));
            }
        }
        private ViewSwitchInfo m_Switch;
        private bool m_IsLoaded;
        /// <summary>
        /// Selects the ProSourceList branches in UpdateExceptDiskInfo and
        /// OnSourcePartSelectionChanged, and marks the error view in CanCancelClone.
        /// </summary>
        private DiskCloneViewType m_CloneViewType = DiskCloneViewType.Clone;
        /// <summary>
        /// Stays NotStart until StartDiskClone or LocateForDiskClone returns 0, then becomes
        /// Cloning. Stop and cancel set it back to NotStart.
        /// </summary>
        private DiskCloneOperateType m_CloneOperateType = DiskCloneOperateType.NotStart;

        private ObservableCollection<DiskInfo> m_DiskInfoCollection;
        private DiskInfo m_SelectDiskInfo;

        /// <summary>
        /// Source candidates. Every method treats the entry at index 0 as the source disk.
        /// </summary>
        private ObservableCollection<DiskInfo> m_SourceDiskInfos;
        private DiskInfo m_SourceDiskInfo;

        /// <summary>
        /// Target candidates. UpdateTargetDisks clears and refills this same instance instead of
        /// replacing it.
        /// </summary>
        private ObservableCollection<DiskInfo> m_TargetDiskInfos;
        /// <summary>
        /// Working target that StartCloneDisk and UpdateTargetDisks use. It is kept apart from the
        /// public TargetDiskInfo property that UpdateExceptDiskInfo reads.
        /// </summary>
        private DiskInfo m_TargetDiskInfo;

        private PartitionInfo m_ExceptSelectPartition;
        private ErrorCode m_FailReslut;
        private bool m_IsCloneSuccess;
        private bool m_IsOSCloneDisk;
        private string m_CurrCloneLetter;
        private bool m_IsPartitionExing;
        private int m_Migrate_CopySize;
        private int m_Migrate_TotalSize;
        private string m_MigratingSpeed;
        private double m_Progress;
        private bool m_IsNeedRepairBoot;
        private DiskInfo m_CloneTargetDisk;
        private int m_SourceDiskIndex;
        private CloneStep m_CloneStatus = CloneStep.NONE;
        /// <summary>
        /// True when the source's used size is more than the target can hold. m_IsCompress covers
        /// the case where the target is smaller but the used data still fits.
        /// </summary>
        private bool m_IsLargeToSmall;
        private bool m_IsCompress;
        private bool m_IsRefreshing;
        /// <summary>
        /// Size of the selected data, which UpdateExceptDiskInfo multiplies by GB to get bytes; 0
        /// there means the target disk's total size is used instead. For example, 120.5 becomes
        /// 120.5 * GB bytes.
        /// </summary>
        private double m_SelectPartSize;

        private string m_SystemVersion1;
        private Visibility m_IsShowDroptoSystemMigrate = Visibility.Visible;
        private bool m_IsShowSpaceUnenoughTip;


        /// <summary>
        /// A new command object is built on each access. Clicks are ignored while busy. An
        /// exception from StartCloneDisk is logged and the busy flag cleared, so the user can try
        /// again.
        /// </summary>
        public DelegateCommand ExecuteGoTo => new DelegateCommand(async () =>
        {
            if (IsLoad)
            {
                return;
            }
            try
            {
                await StartCloneDisk();
            }
            catch (Exception e)
            {
                Log.LogInstance.Error(e);
                IsLoad = false;
            }
        });
        public DelegateCommand ExecuteBack => new DelegateCommand(() => { OnBackToMain(OperateType.Clone); });
        public DelegateCommand ExecuteStopMigrate => new DelegateCommand(() =>
        {
            // When a finished clone reports success and nothing is running, the button leaves the
            // page instead of stopping.
            if (!m_IsLoad && CloneStatus == CloneStep.MSG_TIP_SUCCESS)
            {
                OnBackToMain(OperateType.Clone);
                return;
            }
            // Examples: Cloning asks for a stop; NotStart with IsLoad true passes the second test
            // and also asks for a stop; NotStart with IsLoad false does nothing.
            if (m_CloneOperateType != DiskCloneOperateType.NotStart || (m_CloneOperateType != DiskCloneOperateType.Cloning && m_IsLoad))
            {
                OnStopClone();
            }
        });
        public DelegateCommand<object> ExecuteSelectSource => new DelegateCommand<object>(obj =>
        {
            DiskInfo info = obj as DiskInfo;
            if (info == null)
            {
                return;
            }

            OnDiskSelected(info);
        });
        public DelegateCommand<object> ExecuteSelectTarget => new DelegateCommand<object>(obj =>
        {
            DiskInfo info = obj as DiskInfo;
            if (info == null)
            {
                return;
            }
            // The disk that is already the source cannot also be picked as the target.
            if (info.PhysicalDiskIndex == m_SourceDiskInfos[0].PhysicalDiskIndex)
            {
                return;
            }


            OnDiskSelected(info);
        });
        public DelegateCommand ExecuteRepairBoot => new DelegateCommand(() => { OnRepairBoot(); });
        /// <summary>
        /// Can execute only while no clone is running.
        /// </summary>
        public DelegateCommand ExecuteVideo => new DelegateCommand(() => { OnOpenVideo(); }, () =>
        {
            if (IsLoad)
            {
                return false;
            }
            else
            {
                return true;
            }
        });
        public DelegateCommand<object> ExecuteExceptPartitionSelected => new DelegateCommand<object>(obj =>
        {
            var selectPartition = obj as PartitionInfo;
            OnPartitionSelected(selectPartition);
        });
        /// <summary>
        /// Re-raises the preview's change notification so that bound views redraw after the user
        /// adjusts the space.
        /// </summary>
        public DelegateCommand ExecuteSpaceAdjustCompleted => new DelegateCommand(() => { RaisePropertyChanged(nameof(ExceptDiskInfo)); });
        public DelegateCommand<SelectionChangedEventArgs> ExcuteTargetSelected => new DelegateCommand<SelectionChangedEventArgs>(e =>
        {
            OnTargetSelectionChanged(e);
        });
        public DelegateCommand<SelectionChangedEventArgs> ExcuteSourcePartSelected => new DelegateCommand<SelectionChangedEventArgs>(e =>
        {
            OnSourcePartSelectionChanged(e);
        });
        public DiskCloneViewType ViewType { get; set; } = DiskCloneViewType.Clone;
        public DiskCloneOperateType CloneOperateType { get; set; } = DiskCloneOperateType.NotStart;
        public ObservableCollection<DiskInfo> DiskInfoCollection { get; set; }
        public DiskInfo SourceDiskInfo { get; set; }
        public ObservableCollection<DiskInfo> SourceDiskInfos { get => m_SourceDiskInfos; set => m_SourceDiskInfos = value; }
        public DiskInfo TargetDiskInfo { get; set; }
        public ObservableCollection<DiskInfo> TargetDiskInfos { get => m_TargetDiskInfos; set => m_TargetDiskInfos = value; }
        public DiskInfo ExceptDiskInfo { get; set; }
        public PartitionInfo ExceptSelectPartition { get; set; }
        public ErrorCode FailReslut { get; set; } = ErrorCode.Success;
        public bool IsCloneSuccess { get; set; }
        public bool IsOSCloneDisk { get; set; }
        public string CurrCloneLetter { get; set; }
        public bool IsPartitionExing { get; set; } = true;
        public int Migrate_CopySize { get; set; }
        public int Migrate_TotalSize { get; set; }
        public string MigratingSpeed { get; set; }
        public double Progress { get => m_Progress; set { m_Progress = value; RaisePropertyChanged(nameof(Progress)); } }
        public bool IsNeedRepairBoot { get; set; }
        public DiskInfo CloneTargetDisk { get; set; }
        public int SourceDiskIndex { get; set; }
        public CloneStep CloneStatus { get => m_CloneStatus; set { m_CloneStatus = value; RaisePropertyChanged(nameof(CloneStatus)); } }
        public bool IsLargeToSmall { get; set; }
        public bool IsCompress { get; set; }
        public bool IsRefreshing { get; set; } = true;
        public double SelectPartSize { get; set; }

        public string SystemVersion { get; set; }
        public Visibility IsShowDroptoSystemMigrate { get; set; } = Visibility.Visible;
        public bool IsShowSpaceUnenoughTip { get; set; }
        #endregion

        #region Constructors
        public CloneSystemDiskVM()
        {
            PageId = (int)CommonPageId.CloneDisk;
        }
        /// <summary>
        /// Both lists take the non-migrate, non-RAW disks from the shared collection, and the
        /// target list also drops the first source's physical index. Because the target filter
        /// repeats the first two tests, m_SourceDiskInfos[0] is read only when at least one disk
        /// passes them, and then the source list has an entry.
        /// </summary>
        private void InitDiskInfos()
        {
            IsRefreshing = true;
            DiskInfoCollection = CommonService.Instance.CloneAllDiskInfo;
            m_SourceDiskInfos = new ObservableCollection<DiskInfo>(DiskInfoCollection.Where(e => e.Is_migrate == false && e.Dpt_type != PartitionTableType.RAW));
            m_TargetDiskInfos = new ObservableCollection<DiskInfo>(DiskInfoCollection.Where(e => e.Is_migrate == false && e.Dpt_type != PartitionTableType.RAW && e.PhysicalDiskIndex != m_SourceDiskInfos[0].PhysicalDiskIndex));

        }
        #endregion

        #region Overrides of PageVMBase
        /// <summary>
        /// Order matters: disks are read if none are loaded, then the lists are built, and
        /// IsRefreshing is cleared last; while it is set, UpdateExceptDiskInfo skips recomputing
        /// the size flags.
        /// </summary>
        protected override void OnPageLoaded()
        {
            IsLoad = false;
            HardwareHelper.ReadDisksIfNone();
            InitDiskInfos();
            IsRefreshing = false;
        }
        protected override void OnUpdateDiskInfo()
        {
            base.OnUpdateDiskInfo();
            RefreshDiskInfos();
        }
        /// <summary>
        /// Drops the current selections and reloads the disk list. An empty or null list is
        /// reported as NotFoundDiskInfo. When a clone letter is recorded and no clone is running, a
        /// background task checks whether any partition still mounts at that letter and reports
        /// PartInfoChanged when none does.
        /// </summary>
        private void RefreshDiskInfos()
        {
            DiskInfoCollection = null;
            m_SourceDiskInfo = null;
            m_TargetDiskInfo = null;
            DiskInfoCollection = CommonService.Instance.CloneAllDiskInfo;
            if (DiskInfoCollection == null || DiskInfoCollection.Count == 0)
            {
                ProcessErrorCode(ErrorCode.NotFoundDiskInfo);
                return;
            }


            if (string.IsNullOrEmpty(CurrCloneLetter))
            {
                return;
            }

            if (IsLoad)
            {
                return;
            }
            _ = Task.Run(() =>
            {
                foreach (var item in DiskInfoCollection)
                {
                    foreach (var pi in item.Partitions)
                    {
                        if (pi.Mount_point == CurrCloneLetter)
                        {
                            // This return leaves only the task lambda, skipping the error report
                            // once the letter is found.
                            return;
                        }
                    }
                }
                ProcessErrorCode(ErrorCode.PartInfoChanged);
            });
        }
        /// <summary>
        /// Virtual disks are skipped, so an empty collection or one that holds only virtual disks
        /// returns true.
        /// </summary>
        private bool CheckPartitionCount(bool showTip)
        {
            foreach (var item in DiskInfoCollection)
            {
                if (item.IsOpenVirtualDisk)
                {
                    continue;
                }
                // The first full disk decides the result: false is returned, after a tip when
                // showTip is set.
                if (item.Partitions.Count >= PartitionManageAPI.GetPartitionMaxCountEachDisk(item))
                {
                    if (showTip)
                    {
                        AppMessageBox.Instance.ShowMsgBox(LanguageInfo.tid_top_tip, LanguageInfo.tid_main_partition_max, MsgType.MT_WARN_OK);
                    }

                    return false;
                }

            }
            return true;
        }
        /// <summary>
        /// Leaves the page only when a clone letter is recorded, the partition step is active and
        /// the removed letter is that same letter.
        /// </summary>
        private void CheckCloneLetterRemoved(string letter)
        {
            if ((!string.IsNullOrEmpty(CurrCloneLetter) && IsPartitionExing) && letter == CurrCloneLetter)
            {
                OnBackToMain(OperateType.Clone);
            }
        }
        /// <summary>
        /// Cancelling is refused in the error view or error state, once copying has begun or
        /// finished, during and after boot repair, and while a success tip is shown. States such as
        /// NONE or CANCELING allow it.
        /// </summary>
        private bool CanCancelClone()
        {
            if (m_CloneViewType == DiskCloneViewType.CloneDiskError || m_CloneOperateType == DiskCloneOperateType.InError || CloneStatus == CloneStep.COPYING_DATA || CloneStatus == CloneStep.COPY_FINISHED || CloneStatus == CloneStep.REPAIR_BOOT_FAIL || CloneStatus == CloneStep.REPAIR_BOOT_SUCCESS || CloneStatus == CloneStep.MSG_TIP_SUCCESS || CloneStatus == CloneStep.MSG_TIP_TOSUCCESS || CloneStatus == CloneStep.REPARING_BOOT)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Order of choice: the first partition with the boot indicator in list order, then the
        /// visible normal partition with the lowest offset, then any normal partition with the
        /// lowest offset, otherwise null. Example: with no boot partition, a hidden normal
        /// partition at 1 MB and a visible one at 100 MB, the 100 MB one is returned.
        /// </summary>
        private PartitionInfo GetDefaultPartition(DiskInfo disk)
        {
            var p = from p0 in disk.Partitions
                    where p0.Boot_indicator
                    select p0;
            if (p.Count() > 0) return p.ElementAt(0);
            p = from p0 in disk.Partitions
                where p0.Partition_type == PartitionType.Normal && p0.IsHidden == false
                select p0;
            if (p.Count() > 0) return p.OrderBy(e => e.Disk_offset).ElementAt(0);
            p = from p0 in disk.Partitions
                where p0.Partition_type == PartitionType.Normal
                select p0;
            if (p.Count() > 0) return p.OrderBy(e => e.Disk_offset).ElementAt(0);
            return null;
        }
        /// <summary>
        /// A candidate is rejected if other is a disk that holds only unallocated space, no source
        /// is selected, its partition table style differs from the source's, the source is a system
        /// disk and it is not, or it is the source disk itself. With an empty source list the last
        /// test compares against null.
        /// </summary>
        private bool IsInvalidTarget(DiskInfo disk, DiskInfo other)
        {
            return (other != null && other.Partitions.Count == 1 && other.Partitions[0].Origin_partition_type == OriginPartitionType.Unallocated) || m_SourceDiskInfo == null || (m_SourceDiskInfos.Count > 0 && disk.Dpt_type != m_SourceDiskInfos[0].Dpt_type) || ((m_SourceDiskInfos.Count > 0 && m_SourceDiskInfos[0].Is_system_disk) && !disk.Is_system_disk) || disk.PhysicalDiskIndex == (m_SourceDiskInfos.Count > 0 ? m_SourceDiskInfos[0].PhysicalDiskIndex : null);
        }
        public async Task StartCloneDisk()
        {
            if (IsLoad)
            {
                return;
            }
            // The clone does not start while the target is shown to be too small for the source.
            if (IsShowSpaceUnenoughTip)
            {
                return;
            }
            // The busy flag is set before any disk work, so a second click through ExecuteGoTo
            // returns at once.
            IsLoad = true;
            SetTempPartition();
            // A target whose previous state is a single unallocated region has no partition table,
            // so one is created in the target's style first. The index is parsed from the device
            // path: "\\.\PhysicalDrive2" gives 2.
            if (m_TargetDiskInfo.PreDiskInfo.Partitions.Count == 1 && m_TargetDiskInfo.PreDiskInfo.Partitions[0].Origin_partition_type == OriginPartitionType.Unallocated)
            {
                int phyDiskId = Convert.ToInt32(m_TargetDiskInfo.PreDiskInfo.PhysicalDiskIndex.Replace("\\\\.\\PhysicalDrive", ""));

                int subdiskcout = PartitionManageAPI.GetCountSubPartitions(m_TargetDiskInfo.PreDiskInfo);

                Log.LogInstance.Info("sizehelper --繁荣板测试 StartCloneDisk phyDiskId:{0} subdiskcout:{1}", phyDiskId, subdiskcout);
                if (PartitionManageAPI.CreatePartitionTable(phyDiskId, m_TargetDiskInfo.PreDiskInfo.Dpt_type, subdiskcout, false) != 0)
                {
                    Log.LogInstance.Info("CreatePartitionTable fail.");
                    // This early return clears IsLoad, as the retry-failure path below does.
                    IsLoad = false;
                    return;
                }
                // After the first creation, while the reported code equals 10030 the creation is
                // tried up to three more times, one second apart. Any non-zero code left after the
                // loop aborts. When GetPartitionOperationResult itself fails, this check is
                // skipped and the clone goes on.
                var retryCount = 3;
                if (PartitionManageAPI.GetPartitionOperationResult(out int errCode, out int retrytime) == 0)
                {
                    while (retryCount > 0 && TS.Base.Common.ValHelper.StrEquals(errCode, 10030))
                    {
                        await Task.Delay(1000);
                        if (PartitionManageAPI.CreatePartitionTable(phyDiskId, m_TargetDiskInfo.PreDiskInfo.Dpt_type, subdiskcout, false) == 0)
                        {
                            if (PartitionManageAPI.GetPartitionOperationResult(out errCode, out retrytime) == 0)
                            {
                                Log.LogInstance.Info("GetPartitionOperationResult {0}-{1}", errCode, retrytime);
                                if (!TS.Base.Common.ValHelper.StrEquals(errCode, 10030))
                                {
                                    break;
                                }
                            }
                        }
                        retryCount--;

                    }
                    Log.LogInstance.Info("PartitionManageAPI.CreatePartitionTable errCode:{0} Retrytime:{1}", errCode, retrytime);
                    if (errCode != 0)
                    {
                        Log.LogInstance.Info("create partition table fail.erroecode: " + errCode);
                        IsLoad = false;
                        return;
                    }
                }
            }

            // Captured before the background lambda below, which reads this local rather than the
            // collection.
            DiskInfo sourceDisk = m_SourceDiskInfos[0];
            PartitionInfo pi = null;
            // The source partition table style read from the registry decides whether the MBR
            // check runs and which partition is handed to SilentCopy.
            var type = Common.CommonHelper.GetSrcPartionTableTypeByRegistry();
            Log.LogInstance.Error(DateTime.Now.ToString() + ":eP0hTP04JQ5Rsh95iV0K:" + type);
            if (type == PartitionTableType.MBR)
            {
                // On a worker task, the style check's tip supplies the partition used for an MBR
                // clone; a tip without a partition gives null.
                pi = await Task.Run(() =>
                {
                    WindowsPartitionManager.Helper.SelectCloneDiskMsgTip tip2;

                    var res = PartitionManageAPI.CheckSrcPartionStyleForCloneDisk(sourceDisk, m_TargetDiskInfo, out tip2);

                    Log.LogInstance.Error(DateTime.Now.ToString() + ":ropvzw04hNBsV31WQ9Oj:" + res);
                    if (tip2 is SelectCloneDiskMsgTip tip3)
                    {
                        if (tip3.PartitionInfo != null)
                        {
                            return tip3.PartitionInfo;
                        }
                    }
                    return null;
                });

                // This return clears IsLoad, so ExecuteGoTo is not left blocked.
                if (pi == null)
                {
                    IsLoad = false;
                    return;
                }
            }
            // A failed GUID step is only logged; the clone still proceeds.
            var errorCode = PartitionManageAPI.SetCloneDiskGUID(srcPhysicalNum, destPhysicalNum, out string guid);
            if (errorCode != 0)
            {
                Log.LogInstance.Error("Set CloneDisk Guid error!error Code {0}", errorCode);
            }
            if (type == PartitionTableType.MBR)
            {
                // A RunState result of 1 stops the launch with the busy flag cleared. The MBR path
                // passes the partition chosen above, and the other path passes null.
                if (SilentCopy.Instance.RunState(sourceDisk, m_TargetDiskInfo, pi) == 1)
                {
                    IsLoad = false;
                    return;
                }
            }
            else
            {
                if (SilentCopy.Instance.RunState(sourceDisk, m_TargetDiskInfo, null) == 1)
                {
                    IsLoad = false;
                    return;
                }
            }
            // Taken right before launch, so the reported duration covers only the copy itself.
            m_CloneStartTime = DateTime.Now;
            // A target marked unlocated goes through LocateForDiskClone; any other target goes
            // through StartDiskClone.
            var ret = m_TargetDiskInfo.IsDiskUnlocate ? PartitionManageAPI.LocateForDiskClone(srcDiskNum, destDiskNum) : PartitionManageAPI.StartDiskClone(srcDiskNum, destDiskNum);
            Log.LogInstance.Info("StartDiskClone Ret: {0}##Src:{1}##Dest:{2}", ret, srcDiskNum, destDiskNum);
            // On a non-zero start result the detailed code is fetched and the status set to
            // failed. A message box appears only when the code has text and is above 3000; for
            // example, a code of 2500 only changes the status.
            if (ret != 0)
            {
                int m_Errorcode = 0;

                PartitionManageAPI.GetPartitionOperationResult(out m_Errorcode, out int retryTime);
                CloneStatus = CloneStep.MSG_TIP_FAIL;
                ExecuteStopMigrate.RaiseCanExecuteChanged();
                var m_ErrorMsg = ErrorService.Instance.GetMsg((uint)m_Errorcode);
                if (!string.IsNullOrEmpty(m_ErrorMsg) && m_Errorcode > 3000)
                {
                    m_ErrorMsg = LanguageInfo.tid_clone_failed + "<br>" + m_ErrorMsg;
                    AppMessageBox.Instance.ShowMsgBox(LanguageInfo.tid_top_tip, m_ErrorMsg, MsgType.MT_WARN_OK);
                }

                IsLoad = false;
            }
            else
            {
                m_CloneOperateType = DiskCloneOperateType.Cloning;
            }
            // On success the start flag is set on a background task and progress watching begins
            // on this call.
            if (ret == 0)
            {
                _ = Task.Run(() =>
                {
                    m_IsStartClone = true;
                });
                WatchCloneProgress();

            }

        }

        /// <summary>
        /// Handles a failure callback whose Data carries an error code as a number or an enum name.
        /// Data equal to the text of FailReslut (Success by default) is only logged. A numeric
        /// string is cast directly, and a name is parsed as an enum; text that is neither leaves
        /// the failed status without a message. Stop codes and codes that IsNotConvertErrorCode
        /// accepts end silently.
        /// </summary>
        private void OnCloneFailed(BaseLibCommunicationInfo<string> info)
        {
            if (info.Data == FailReslut.ToString())
            {
                Log.LogInstance.Error("Current Clone Disk Fail,But Error Msg No Callback!");
                return;
            }
            CloneStatus = CloneStep.MSG_TIP_FAIL;
            IsLoad = false;
            ExecuteStopMigrate.RaiseCanExecuteChanged();
            ErrorCode errorCode;
            if (int.TryParse(info.Data, out int intErrorCode))
            {
                errorCode = (ErrorCode)intErrorCode;
            }
            else
            {
                if (!Enum.TryParse(info.Data, out errorCode))
                {
                    CloneStatus = CloneStep.MSG_TIP_FAIL;
                    ExecuteStopMigrate.RaiseCanExecuteChanged();
                    return;
                }
            }
            if (errorCode == ErrorCode.CloneDiskStop)
            {
                return;
            }
            if (Common.CommonHelper.IsNotConvertErrorCode(errorCode))
            {
                return;
            }
            // The minimum-space error shows its own popup with the size from the migrate data,
            // formatted in its preferred unit.
            if (errorCode == ErrorCode.MinMovableSizeError)
            {
                string msg = string.Format(LanguageInfo.tid_migrate_minspace, FormatSize(m_MigrateData.MinSpace, GetPriorityUints(m_MigrateData.MinSpace)));
                PopupDialog.Instance.Show(new PopupDialogOptions(LanguageInfo.tid_top_tip, msg, MsgType.MT_WARN_OK));
                return;
            }
            var isclone = false;
            // These two MFT-record codes switch to another message when the target is not GPT and
            // a DiskPart.log file exists in the current directory.
            if (errorCode == ErrorCode.MSFSCloneChangeMFTRecordWaitTheSsytemSchelduleMessage || errorCode == ErrorCode.MSFSCloneOsDiskChangeMFTRecordWaitTheSsytemSchelduleMessage)
            {
                isclone = true;
            }

            // The text takes the form "message(ErrCode:N)", with N the unsigned value of the code.
            var strMsg = ErrorService.Instance.GetMsg((uint)errorCode) + "(ErrCode:" + ((uint)errorCode).ToString() + ")";

            if (isclone && m_TargetDiskInfo.Dpt_type != PartitionTableType.GPT)
            {
                var filepath = Path.Combine(Directory.GetCurrentDirectory(), "DiskPart.log");
                if (File.Exists(filepath))
                {
                    strMsg = ErrorService.Instance.GetMsg((uint)ErrorCode.HD_S_FAILED_TO_CLONE_OS_TO_THE_DISK_OTHER_TIPS_MASTERBOOT) + "(ErrCode:" + ((uint)ErrorCode.HD_S_FAILED_TO_CLONE_OS_TO_THE_DISK_OTHER_TIPS_MASTERBOOT).ToString() + ")";
                }
            }

            AppMessageBox.Instance.ShowMsgBox(LanguageInfo.tid_top_tip, strMsg, MsgType.MT_WARN_OK);
        }


        /// <summary>
        /// Marks success and, on a background task, clears the busy flag and reports the elapsed
        /// time in seconds; for example, 95.5 seconds is sent as "95.5s".
        /// </summary>
        private void OnCloneCompleted(BaseLibCommunicationInfo<string> info)
        {
            Log.LogInstance.Debug("Recieve Clone Disk Complete Event!Data = {0}", info.Data);
            CloneStatus = CloneStep.MSG_TIP_SUCCESS;
            TimeSpan ts = DateTime.Now - m_CloneStartTime;
            Task.Run(() =>
            {
                IsLoad = false;
                var list = new List<ReportInfo>
                {
                    new ReportInfo
                    {
                        Action = "Time",
                        oldCluster =ts.TotalSeconds+"s"
                    }
                };
                CommonService.Instance.CallBaseCom.InvokeCommonFunction(CommonServiceFuntion.AddToReports, list);
            });

            // The copy size and speed are reported only when the SSD migration finished copying,
            // the source size is known and the source and target numbers differ.
            if (SmoothManager.GetInstance().StartToSSDStatus == MigrateDiskToSsd.CopySuccess)
            {
                if (srcDiskSpace != 0)
                {
                    if (destDiskNum != srcDiskNum)
                    {
                        CommonService.Instance.CallBaseCom.InvokeCommonFunction(CommonServiceFuntion.SetStmtPromote, "SmoothUpdateCopyDataSize", new object[] { srcDiskSpace });
                        CommonService.Instance.CallBaseCom.InvokeCommonFunction(CommonServiceFuntion.SetStmtPromote, "SmoothUpdateCopySpeed", new object[] { "GetCopySpeed()" });
                        CommonService.Instance.CallBaseCom.InvokeCommonFunction(CommonServiceFuntion.SetStmtPromote, "SmoothDataCopied", new object[] { srcDiskSpace });
                    }
                }


            }
        }



        /// <summary>
        /// Rebuilds the target candidates after a selection and recomputes the size flags against
        /// the source.
        /// </summary>
        private void UpdateTargetDisks(DiskInfo disk, PartitionInfo partition)
        {
            var diskItems = DiskInfoCollection.Where(diskinfo => diskinfo.Is_migrate == false).ToList();

            if (m_IsLargeToSmall)
            {
                m_SelectPartSize = PartitionSizeOfMigrate(m_TargetDiskInfo.Partitions.Where(item => item.Origin_partition_type != OriginPartitionType.Unallocated).ToList());
            }
            // While an SSD migration is processing, only the current first target is accepted.
            if (SmoothManager.GetInstance().StartToSSDStatus == MigrateDiskToSsd.Processing && disk.PhysicalDiskIndex != m_TargetDiskInfos.ToList()[0].PhysicalDiskIndex)
            {
                return;
            }

            if (!IsInvalidTarget(disk, null))
            {
                const ulong _1GB = 1024 * 1024 * 1024;
                // The difference is cast to unsigned. A partition 0.5 GB larger than the disk
                // gives a value within 1 GB, so the flag is true. A partition smaller than the
                // disk gives a negative difference that the cast turns into a very large value, so
                // the flag is false.
                IsLargeToSmall = (ulong)(partition.Total_size - disk.Total_size) <= _1GB;
            }
            // The source is the public SourceDiskInfo when set, otherwise the first source entry.
            // Every other non-migrate disk becomes a candidate.
            DiskInfo pre = SourceDiskInfo ?? m_SourceDiskInfos[0];

            var items = diskItems.Where(diskInfo =>
            {
                return diskInfo.PhysicalDiskIndex != pre.PhysicalDiskIndex;
            }).ToList();

            // The list is cleared and refilled in place, so bindings keep the same collection
            // instance.
            m_TargetDiskInfos.Clear();
            items.ForEach(item => m_TargetDiskInfos.Add(item));

            // The previous target is remembered by physical index and looked up again in the new
            // candidates. When it is gone, a warning is shown and no target remains.
            DiskInfo m_Info = new DiskInfo();
            if (m_TargetDiskInfo != null)
            {
                m_Info = m_TargetDiskInfo;
                m_IsLargeToSmall = false;
                m_IsCompress = false;
            }
            m_TargetDiskInfo = null;

            if (m_Info.PhysicalDiskIndex != null)
            {
                foreach (var item in items)
                {
                    if (item.PhysicalDiskIndex == m_Info.PhysicalDiskIndex)
                    {
                        m_TargetDiskInfo = item;
                        break;
                    }
                }

                if (m_TargetDiskInfo == null)
                {
                    AppMessageBox.Instance.ShowMsgBox(LanguageInfo.tid_top_tip, LanguageInfo.tid_clone_selcttarget, MsgType.MT_WARN_OK);
                    return;
                }

                // Only a target smaller than the source sets a flag. Example: a 1 TB source with
                // 300 GB used and a 500 GB target gives compress; with 600 GB used it gives
                // large-to-small.
                if (m_TargetDiskInfo.Total_size < m_SourceDiskInfos[0].Total_size)
                {
                    m_IsLargeToSmall = false;
                    m_IsCompress = false;
                    if (m_SourceDiskInfos[0].Total_Used_Size > m_TargetDiskInfo.Total_size)
                    {
                        m_IsLargeToSmall = true;
                    }
                    else
                    {
                        m_IsCompress = true;
                    }
                }
            }

        }
        /// <summary>
        /// Ignored during a clone and for disks that IsInvalidTarget rejects; other disks go to the
        /// shared selection path.
        /// </summary>
        private void OnSourceDiskClicked(object obj)
        {
            if (m_CloneOperateType == DiskCloneOperateType.Cloning)
            {
                return;
            }

            if (m_CloneOperateType != DiskCloneOperateType.Cloning && IsInvalidTarget((DiskInfo)obj, (DiskInfo)null)) return;

            OnDiskSelected(obj);
        }

        /// <summary>
        /// Same order of choice as GetDefaultPartition, applied to the target's modified
        /// partitions. When nothing matches, ExceptSelectPartition keeps its old value.
        /// </summary>
        private void SelectDefaultModifiedPartition()
        {
            var p = from p0 in m_TargetDiskInfo.ModifiedPartitions
                    where p0.Boot_indicator
                    select p0;
            if (p.Count() > 0)
            {
                ExceptSelectPartition = p.ElementAt(0);
                return;
            }
            p = from p0 in m_TargetDiskInfo.ModifiedPartitions
                where p0.Partition_type == PartitionType.Normal && p0.IsHidden == false
                select p0;
            if (p.Count() > 0)
            {
                ExceptSelectPartition = p.OrderBy(e => e.Disk_offset).ElementAt(0);
                return;
            }
            p = from p0 in m_TargetDiskInfo.ModifiedPartitions
                where p0.Partition_type == PartitionType.Normal
                select p0;
            if (p.Count() > 0)
            {
                ExceptSelectPartition = p.OrderBy(e => e.Disk_offset).ElementAt(0);
                return;
            }
        }
        /// <summary>
        /// Same order of choice, applied to the target's current partitions.
        /// </summary>
        private void SelectDefaultPartition()
        {
            var p = from p0 in m_TargetDiskInfo.Partitions
                    where p0.Boot_indicator
                    select p0;
            if (p.Count() > 0)
            {
                ExceptSelectPartition = p.ElementAt(0);
                return;
            }
            p = from p0 in m_TargetDiskInfo.Partitions
                where p0.Partition_type == PartitionType.Normal && p0.IsHidden == false
                select p0;
            if (p.Count() > 0)
            {
                ExceptSelectPartition = p.OrderBy(e => e.Disk_offset).ElementAt(0);
                return;
            }
            p = from p0 in m_TargetDiskInfo.Partitions
                where p0.Partition_type == PartitionType.Normal
                select p0;
            if (p.Count() > 0)
            {
                ExceptSelectPartition = p.OrderBy(e => e.Disk_offset).ElementAt(0);
                return;
            }
        }
        /// <summary>
        /// Both size flags are reset before anything else, and the last added item is taken as the
        /// chosen disk.
        /// </summary>
        private void OnSourcePartSelectionChanged(SelectionChangedEventArgs e)
        {
            m_IsLargeToSmall = false;
            m_IsCompress = false;
            if (e.AddedItems == null || e.AddedItems.Count == 0)
            {
                return;
            }

            DiskInfo dis = (DiskInfo)e.AddedItems[e.AddedItems.Count - 1];
            if (dis != null)
            {
                // A cloud or virtual source cannot be cloned here, so the page is left.
                if (m_SourceDiskInfos[0].IsCloudDrive || m_SourceDiskInfos[0].IsOpenVirtualDisk)
                {
                    OnBackToMain(OperateType.Clone);
                    return;
                }
                if (m_SourceDiskInfos[0].PhysicalDiskIndex == dis.PhysicalDiskIndex)
                {
                    return;
                }

                var sourceIsMbr = m_SourceDiskInfos[0].Dpt_type == PartitionTableType.MBR;
                var targetIsMbr = dis.Dpt_type == PartitionTableType.MBR;
                // A GPT source going to an MBR target always gets a warning. Sources at or above
                // the serversize threshold also stop here, while smaller ones continue after the
                // warning.
                if (sourceIsMbr == false && targetIsMbr == true)
                {

                    long serversize = 8796093022208;
                    if (serversize <= m_SourceDiskInfos[0].Total_size)
                    {
                        AppMessageBox.Instance.ShowMsgBox(LanguageInfo.tid_top_tip,
                                    CommonService.Instance.IsServerSystem
                                       ? LanguageInfo.tid_clone_change_style_gpt_error_mbr_support_server
                                       : LanguageInfo.tid_clone_change_style_gpt_error_mbr_support, MsgType.MT_WARN_OK);

                        return;
                    }
                    else
                    {
                        AppMessageBox.Instance.ShowMsgBox(TS.Language.LanguageInfo.tid_top_tip,
                                                                 CommonService.Instance.IsServerSystem
                                                                    ? LanguageInfo.tid_clone_change_style_gpt_error_mbr_support_server
                                                                    : LanguageInfo.tid_clone_change_style_gpt_error_mbr_support,
                                                                 MsgType.MT_WARN_OK);
                    }
                }
                else if (sourceIsMbr != targetIsMbr)
                {
                    AppMessageBox.Instance.ShowMsgBox(TS.Language.LanguageInfo.tid_top_tip,
                                                                LanguageInfo.tid_clone_mbr_to_gpt_disk_tip,
                                                                MsgType.MT_WARN_OK);
                }
                else if (dis.Total_size >= m_SourceDiskInfos[0].Total_size && m_SourceDiskInfos[0].Is_system_disk)
                {
                    AppMessageBox.Instance.ShowMsgBox(TS.Language.LanguageInfo.tid_top_tip,
                                                                        LanguageInfo.tid_clone_msg1,
                                                                        MsgType.MT_WARN_OK);
                }

                // In the ProSourceList view the selected size is recomputed from the chosen disk's
                // allocated partitions.
                if (m_CloneViewType == DiskCloneViewType.ProSourceList)
                {
                    m_SelectPartSize = PartitionSizeOfMigrate(dis.Partitions.Where(item => item.Origin_partition_type != OriginPartitionType.Unallocated).ToList());
                }

                return;
            }
        }

        /// <summary>
        /// A non-DiskInfo argument reaches SelectDisk as null through the "as" cast.
        /// </summary>
        protected override void OnDiskSelected(object obj)
        {
            var diskinfo = obj as DiskInfo;
            SelectDisk(diskinfo);

        }

        /// <summary>
        /// CloseHandle, when set, may veto leaving by returning false for the current clone letter.
        /// Otherwise the temporary partition is removed before the main page is notified.
        /// </summary>
        protected override void OnBackToMain(WindowsPartitionManager.Models.OperateType operateType)
        {
            var cls = CloseHandle;
            if (cls != null)
            {
                if (cls(CurrCloneLetter) == false)
                {
                    return;
                }
            }

            RemoveTempPartition();
            NotifyToBackToMainPage(DiskCloneViewType.Clone);
        }
        /// <summary>
        /// boxItem[1] is the source and boxItem[2] the target, both as physical drive paths.
        /// srcDiskSpace is reset to 0 before the lookup, so a source that is not in the collection
        /// reports no size.
        /// </summary>
        private void ParseCloneDiskNumbers(List<string> boxItem)
        {
            srcPhysicalNum = boxItem[1].Replace("\\\\.\\PhysicalDrive", "");
            destPhysicalNum = boxItem[2].Replace("\\\\.\\PhysicalDrive", "");
            srcDiskNum = Convert.ToInt32(boxItem[1].Replace("PhysicalDrive", ""));
            destDiskNum = Convert.ToInt32(boxItem[2].Replace("PhysicalDrive", ""));
            srcDiskSpace = 0;
            foreach (var item in DiskInfoCollection)
            {
                if (Convert.ToInt32(item.PhysicalDiskIndex.Replace("\\\\.\\PhysicalDrive", "")) == srcDiskNum)
                {
                    srcDiskSpace = item.Total_size;
                    break;
                }
            }
        }
        /// <summary>
        /// Copies the operation state to the public property first, so the view shows the right
        /// state for the new page. The failure view shows its box and stops. The success view
        /// refreshes the stop button and, outside WinPE, raises an alert.
        /// </summary>
        private void OnViewSwitched(ViewSwitchInfo info)
        {
            ViewType = (DiskCloneViewType)info.Val;
            CloneOperateType = m_CloneOperateType;
            if (ViewType == DiskCloneViewType.CloneFail)
            {
                AppMessageBox.Instance.ShowMsgBox(LanguageInfo.tid_main_clone_disk_fail, LanguageInfo.tid_prepare_clone_failed, MsgType.MT_WARN_OK);
                return;
            }
            if (ViewType == DiskCloneViewType.ProgressCloning)
            {
                AppMessageBox.Instance.ShowMsgBox(LanguageInfo.tid_top_tip, LanguageInfo.tid_clone_request_restart, MsgType.MT_WARN_OK);
            }

            if (ViewType == DiskCloneViewType.ProgressSuccess)
            {
                ExecuteStopMigrate.RaiseCanExecuteChanged();
                if (!CommonService.Instance.IsWinPEOs)
                {
                    CommonService.Instance.CallBaseCom.InvokeCommonFunction(CommonServiceFuntion.ShowAlertMessageById, "1010");
                }
            }
        }
        /// <summary>
        /// The temporary partition is removed before the restart request is sent.
        /// </summary>
        private void RestartAfterClone(MsgType msgType)
        {
            RemoveTempPartition();

            // The reboot flag is set only while a clone is running, before the restart request
            // is sent.
            if (IsLoad && m_IsStartClone)   //Smooth is start and clone process is running 
            {
                CommonService.Instance.CallBaseCom.InvokeCommonFunction(CommonServiceFuntion.SetStmp0FlagWhenReboot);
            }
            CommonService.Instance.CallBaseCom.InvokeCommonFunction(CommonServiceFuntion.ReStartOs, msgType);
        }

        /// <summary>
        /// During a running clone a restart becomes a stop request instead.
        /// </summary>
        private void RestartAfterFail(MsgType msgType)
        {
            if (IsLoad)
            {
                OnStopClone();
                return;
            }

            RemoveTempPartition();
            CommonService.Instance.CallBaseCom.InvokeCommonFunction(CommonServiceFuntion.ReStartOs, msgType);
        }
        /// <summary>
        /// A failed clone takes the failure restart path and any other status the normal one. Both
        /// run on a background task.
        /// </summary>
        private void OnRestartRequested(ViewSwitchInfo info)
        {
            if (CloneStatus == CloneStep.MSG_TIP_FAIL)
            {
                Task.Run(() => { RestartAfterFail(info.MsgType); });
                return;
            }
            Task.Run(() => { RestartAfterClone(info.MsgType); });

        }
        /// <summary>
        /// The busy flag is cleared and the temporary partition handled before the state goes back
        /// to NotStart and the status to CANCELING. A reboot started by the user's click continues
        /// through cloneWork. The start and reboot flags are reset last, on a background task.
        /// </summary>
        private void OnCloneStopped(MsgType msgType)
        {
            IsLoad = false;
            SetTempPartition(isStop: true);
            AppMessageBox.Instance.ShowMsgBox(LanguageInfo.tid_top_tip, LanguageInfo.tid_clone_stop_tip, MsgType.MT_WARN_OK);
            m_CloneOperateType = DiskCloneOperateType.NotStart;

            CloneStatus = CloneStep.CANCELING;
            ExecuteStopMigrate.RaiseCanExecuteChanged();

            if (CommonService.Instance.IsRebootOperationByUserClicking)
            {
                cloneWork();
            }

            Task.Run(() =>
            {
                m_IsStartClone = false;
                CommonService.Instance.IsRebootOperationByUserClicking = false;
            });
        }

        /// <summary>
        /// Like a stop but with no tip and no status change; cloneWork always runs here.
        /// </summary>
        private void OnCloneCanceled(MsgType msgType)
        {
            IsLoad = false;
            SetTempPartition(isStop: true);
            m_CloneOperateType = DiskCloneOperateType.NotStart;
            ExecuteStopMigrate.RaiseCanExecuteChanged();
            cloneWork();
            Task.Run(() => { CommonService.Instance.IsRebootOperationByUserClicking = false; });
        }
        /// <summary>
        /// A status already at CANCELING is treated as a cancel, and anything else as a stop.
        /// </summary>
        private void OnStopRequested(ViewSwitchInfo info)
        {
            if (CloneStatus == CloneStep.CANCELING)
            {
                Task.Run(() => { OnCloneCanceled(info.MsgType); });
                return;
            }

            Task.Run(() => { OnCloneStopped(info.MsgType); });

        }
        /// <summary>
        /// True when any system disk's index equals srcPhysicalNum; the flag is reset to false
        /// first, so an empty collection gives false.
        /// </summary>
        private void UpdateIsOSCloneDisk()
        {
            m_IsOSCloneDisk = false;
            foreach (DiskInfo di in DiskInfoCollection)
            {
                if (!di.Is_system_disk)
                {
                    continue;
                }
                if (di.PhysicalDiskIndex != null)
                {
                    if (TS.Base.Common.ValHelper.StrEquals(di.PhysicalDiskIndex, srcPhysicalNum))
                    {
                        m_IsOSCloneDisk = true;
                    }
                }
            }
        }

        /// <summary>
        /// Divides by a double so the result is not truncated: 1073741824 bytes gives 1.0.
        /// </summary>
        private double GetPartitionSizeGB(PartitionInfo partition)
        {
            return partition.Total_size / (1024 * 1024 * 1024.0);
        }
        /// <summary>
        /// A message from the base library ends the clone as a success and shows the text it
        /// carries.
        /// </summary>
        private void OnCloneMessage(BaseLibCommunicationInfo<string> info)
        {
            CloneStatus = CloneStep.MSG_TIP_SUCCESS;
            IsLoad = false;
            ExecuteStopMigrate.RaiseCanExecuteChanged();
            AppMessageBox.Instance.ShowMsgBox(LanguageInfo.tid_top_tip, info.Data, MsgType.MT_WARN_OK);
        }
        /// <summary>
        /// Example: a system disk that had 4 partitions and now has 3 gives true, provided it has
        /// partitions now or had some before.
        /// </summary>
        private bool IsOSPartitionRemoved(DiskInfo disk)
        {
            if (!disk.Is_system_disk)
            {
                return false;
            }
            return (disk.Partitions.Count > 0 || disk.PreDiskInfo.Partitions.Count > 0) && disk.Partition_count < disk.PreDiskInfo.Partition_count;
        }
        private bool IsOSDiskChanged(DiskInfo disk)
        {
            if (!disk.Is_system_disk)
            {
                return false;
            }
            // A null collection makes the comparison false, so the check goes on to the partition
            // counts.
            if (DiskInfoCollection?.Count == 0)
            {
                return false;
            }
            return (disk.Partitions.Count > 0 && disk.Partition_count < disk.PreDiskInfo.Partition_count) || disk.PreDiskInfo.Partitions.Count == 0;
        }
        #endregion

        /// <summary>
        /// Builds the preview disk ExceptDiskInfo as a deep copy of the target, seeds its modified
        /// partitions and picks the default partition. The size flags are recomputed against the
        /// selected size, the target size or the source size, depending on the view.
        /// </summary>
        private void UpdateExceptDiskInfo()
        {
            if (TargetDiskInfo != null)
            {
                CloneTargetDisk = TargetDiskInfo;
                if (m_CloneViewType == DiskCloneViewType.ProSourceList)
                {
                    if (m_TargetDiskInfos.Count == 1)
                    {
                        // The limit in bytes is the selected size times GB, or the whole target
                        // size when nothing is selected.
                        ulong size = m_SelectPartSize > 0 ? (ulong)(m_SelectPartSize * GB) : (ulong)m_TargetDiskInfos[0].Total_size;

                        ExceptDiskInfo = DiskInfoCloneUtilityHelper.DiskInfoClone<DiskInfo>(m_TargetDiskInfos[0]);
                        if (ExceptDiskInfo == null)
                        {
                            Log.LogInstance.Debug("diskinfo is null");
                            return;
                        }

                        Log.LogInstance.Debug("TargetDiskInfos count == 1.");
                        ExceptDiskInfo.ChangePreDiskInfo(ExceptDiskInfo);
                        ExceptDiskInfo.ModifiedPartitions.AddRange(ExceptDiskInfo.Partitions.Select(item => item.DeepCopy()));
                        m_IsLargeToSmall = ExceptDiskInfo.Total_Used_Size > m_TargetDiskInfos[0].Total_size;
                        SelectDefaultModifiedPartition();
                        m_IsCompress = ExceptDiskInfo.Total_Used_Size > size || IsLargeToSmall;
                        IsPartitionExing = false;
                        return;
                    }
                    if (IsShowDroptoSystemMigrate == Visibility.Hidden)
                    {
                        IsShowDroptoSystemMigrate = Visibility.Visible;
                        CloneOperateType = DiskCloneOperateType.NotStart;
                        IsPartitionExing = false;
                        return;
                    }
                    // The preview takes a deep copy of the target's modified partitions as its
                    // partitions and mirrors them into ModifiedPartitions.
                    ExceptDiskInfo = DiskInfoCloneUtilityHelper.DiskInfoClone(ExceptDiskInfo);

                    ExceptDiskInfo.ChangePreDiskInfo(ExceptDiskInfo);
                    ExceptDiskInfo.Partitions = new ObservableCollection<PartitionInfo>(TargetDiskInfo.ModifiedPartitions.Select(item => item.DeepCopy()));
                    ExceptDiskInfo.ModifiedPartitions.Clear();
                    ExceptDiskInfo.ModifiedPartitions.AddRange(ExceptDiskInfo.Partitions.Select(item => item.DeepCopy()));


                    // While the lists are being refreshed, the preview is rebuilt but the size
                    // flags and the default partition are left alone.
                    if (IsRefreshing)
                    {
                        return;
                    }

                    ulong size1 = m_SelectPartSize > 0 ? (ulong)(m_SelectPartSize * GB) : (ulong)CloneTargetDisk.Total_size;

                    m_IsLargeToSmall = ExceptDiskInfo.Total_Used_Size > size1;

                    SelectDefaultModifiedPartition();
                    m_IsCompress = ExceptDiskInfo.Total_Used_Size > size1 || IsLargeToSmall;
                    IsPartitionExing = false;
                    // When the target had no allocated partitions before, the selected size comes
                    // from the preview's allocated partitions.
                    if (ExceptDiskInfo.PreDiskInfo.Partitions.Where(item => item.Origin_partition_type != OriginPartitionType.Unallocated).ToList().Count == 0)
                    {
                        SelectPartSize = PartitionSizeOfMigrate(ExceptDiskInfo.Partitions.Where(item => item.Origin_partition_type != OriginPartitionType.Unallocated).ToList());
                    }

                    return;
                }
                ExceptDiskInfo = DiskInfoCloneUtilityHelper.DiskInfoClone<DiskInfo>(TargetDiskInfo);
                ExceptDiskInfo.ChangePreDiskInfo(ExceptDiskInfo);

                ExceptDiskInfo.ModifiedPartitions.AddRange(ExceptDiskInfo.Partitions.Select(item => item.DeepCopy()));
                // Outside ProSourceList, the used size is compared with the source disk's total
                // size.
                m_IsLargeToSmall = ExceptDiskInfo.Total_Used_Size > m_SourceDiskInfos[0].Total_size;
                SelectDefaultPartition();
                m_IsCompress = ExceptDiskInfo.Total_Used_Size > m_SourceDiskInfos[0].Total_size ||
                               IsLargeToSmall;
                IsPartitionExing = false;
                return;
            }
            // With no target, nothing changes once a clone has started. An empty candidate list
            // clears the preview; otherwise a blank placeholder replaces it and the target is
            // cleared.
            if (CloneOperateType != DiskCloneOperateType.NotStart)
            {
                return;
            }
            if (TargetDiskInfos?.Count == 0)
            {
                ExceptDiskInfo = null;
                return;
            }
            if (m_IsLargeToSmall)
            {
                // The selected size comes from the first candidate's allocated partitions when the
                // preview is larger, otherwise from the source's allocated partitions.
                if (m_CloneViewType == DiskCloneViewType.ProSourceList)
                {
                    if (Convert.ToInt64(ExceptDiskInfo.Total_size) > PartitionSizeOfMigrate(m_TargetDiskInfos[0].Partitions.Where(e => e.Origin_partition_type != OriginPartitionType.Unallocated)))
                    {
                        m_SelectPartSize = PartitionSizeOfMigrate(m_TargetDiskInfos[0].Partitions.Where(e => e.Origin_partition_type != OriginPartitionType.Unallocated));
                    }
                    else
                    {
                        m_SelectPartSize = PartitionSizeOfMigrate(m_SourceDiskInfo.Partitions.Where(e => e.Origin_partition_type != OriginPartitionType.Unallocated));
                    }
                }
            }

            ExceptDiskInfo = new DiskInfo();

            TargetDiskInfo = null;
        }
        /// <summary>
        /// Recomputes three flags in one pass each: a new OS partition on any disk, a changed
        /// source, and whether every disk has partitions without being a system disk.
        /// </summary>
        private void UpdateDiskStatus()
        {
            if (DiskInfoCollection == null)
            {
                return;
            }
            m_IsNeedRepairBoot = DiskInfoCollection.Any(HasNewOSPartition);
            m_IsOSCloneDisk = DiskInfoCollection.Any(IsSourceChanged);
            m_IsPartitionExing = !DiskInfoCollection.Any(IsEmptyOrOSDisk);
        }
        private bool HasNewOSPartition(DiskInfo disk)
        {
            // Checked only when the disk gained partitions or had none before; then it depends on
            // whether an OS is found in the current partitions.
            if ((disk.Partitions.Count > 0 && disk.Partition_count > disk.PreDiskInfo.Partition_count) || disk.PreDiskInfo.Partitions.Count == 0)
            {
                return Common.CommonHelper.IsOSinPartition(disk.Partitions);
            }

            return false;
        }
        private bool IsSourceChanged(DiskInfo disk)
        {
            // A system disk that had no partitions before counts as changed; otherwise the first
            // source's index is compared with the parsed source number.
            if (disk.PreDiskInfo.Partitions.Count == 0 && disk.Is_system_disk)
            {
                return true;
            }
            return m_SourceDiskInfos[0].PhysicalDiskIndex != srcPhysicalNum;
        }
        private bool IsEmptyOrOSDisk(DiskInfo disk)
        {
            // A disk with no partitions or a system disk makes m_IsPartitionExing false for the
            // whole collection.
            return disk.Partitions.Count <= 0 || disk.Is_system_disk;
        }
    }
}
