/*
 * Runs a single-disk task page: it keeps a list of disks in DiskInfoDatas, follows the disk and
 * partition held in GlobalVariable, and turns command clicks into a ChosenOperation value with
 * notices and confirmations around it. OnPageLoaded refreshes the disk list and selects a disk and
 * partition. The selection handlers reload the current disk from the API and reselect it.
 * OnPageUnLoaded logs state, resets the global operation flags and navigates to the resize page
 * with a snapshot of the selected partition. Much state is static in GlobalVariable (CurrentDisk,
 * CurrentSelectedPartition, ApplyPartitionOperateData, OperationInProgress,
 * RequestRedisplayDialog), so every method here can change what other pages see. The notice
 * builders fill operationNotice, pendingConfirmation and noticeBlocksOperation, and when a dialog
 * is being redisplayed they also forward the pending confirmation to the host as two messages.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Timers;
using TS.MvvmLight.Command;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;
using DiskManagerBaseModel = WindowsPartitionManager.Models.DiskManagerBaseModel;
using PartitionManagerBaseModel = WindowsPartitionManager.Models.PartitionManagerBaseModel;

namespace WindowsPartitionManager.ViewModels
{
    public partial class PartitionManagerSingleTaskVM : PageVMBase
    {
        /// <summary>
        /// Timer whose Elapsed event is handled by OnRefreshTimerElapsed; OnPageUnLoaded detaches
        /// the handler before stopping and disposing it, so a tick already queued cannot reach this
        /// view model through the event afterwards.
        /// </summary>
        private Timer refreshTimer;
        /// <summary>
        /// Cleared at the end of OnPageLoaded, after the first disk and partition selection has
        /// run.
        /// </summary>
        private bool isFirstLoad;
        private bool isDiskListRefreshing;
        /// <summary>
        /// Gates the unload logging and pending-operation storing in OnPageUnLoaded; StartOperation
        /// and ResetDiskInfo both set it back to false.
        /// </summary>
        private bool operationStarted;
        /// <summary>
        /// One-shot flag: OnPageUnLoaded clears it before writing the operation log, so the log is
        /// backed up at most once per time it is set.
        /// </summary>
        private bool needWriteOperationLog;
        /// <summary>
        /// Item1 is the disk Device_id and Item2 the Uuid of a partition chosen for
        /// CreatePartition; RememberNewCreatedInfo fills it, and IsNewCreatedDisk plus the back,
        /// update and refresh handlers use it to reselect that partition.
        /// </summary>
        private Tuple<string, string> newCreatedInfo;
        /// <summary>
        /// Captured from CurrentSelectedPartition during unload; its Offset and Size are what the
        /// resize page receives, taken after the global flags have been reset.
        /// </summary>
        private PartitionSnapshot selectedPartitionSnapshot;
        private string limitPromptMessage;
        /// <summary>
        /// Backing collection for DiskInfoDatas; lookups in this class match its entries to
        /// GlobalVariable.CurrentDisk by Device_id, not by reference.
        /// </summary>
        private ObservableCollection<DiskInfo> diskInfoDatas;
        /// <summary>
        /// Besides the bound disk name, CheckKeepPartitionLimit and ShowBitlockerLimitMessage use
        /// this field to hold limit prompt text, and they write it directly, so no change
        /// notification is raised for those writes.
        /// </summary>
        private string currentDiskName;
        private double currentDiskUseSize;
        private long currentDiskTotalSize;
        private int currentDiskIndex;
        private string currentPartMountpoint;
        /// <summary>
        /// Used both as a partition Uuid (UnlockBitlockerPartition and ShowBitlockerOperation match
        /// p.Uuid against it) and as a prompt-text holder in CheckMaxSupportedDiskSize and
        /// CheckAlignmentLimit, which overwrite it directly.
        /// </summary>
        private string currentPartitionName;
        private bool currentDiskIsSystem;
        private bool currentDiskIsDynamic;
        private bool currentDiskIsMBRType;
        private bool currentDiskIsUnType;
        private bool initDiskTypeIsMBR;
        /// <summary>
        /// Cleared and set by the keep-partition, size and alignment checks; it is written into the
        /// log string as LimitAlign and makes ResetLimitFlags clear the texts and disk flags when
        /// true.
        /// </summary>
        private bool currentDiskCanDeleteAllPart;
        private bool currentDiskCanInitDisk;
        /// <summary>
        /// CheckHiddenTrigger only acts while this is true, and ShowCreatePartitionNotice sets it
        /// to true again if building its notice throws.
        /// </summary>
        private bool currentDiskCanCloneDisk;
        private ShowSmartInfo currentDiskSmartInfo;
        private bool isShowDiskSmartInfo;

        /// <summary>
        /// Each property below follows one pattern: the setter returns early when the new value
        /// equals the stored one, so RaisePropertyChanged fires only on a real change. For this
        /// collection the comparison is by reference, so assigning the same instance raises
        /// nothing, while items added or removed inside it are reported by ObservableCollection
        /// itself.
        /// </summary>
        public ObservableCollection<DiskInfo> DiskInfoDatas
        {
            get
            {
                return this.diskInfoDatas;
            }
            set
            {
                if (this.diskInfoDatas == value)
                {
                    return;
                }
                this.diskInfoDatas = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Methods in this class that write currentDiskName directly skip this setter, so the
        /// binding is refreshed only when a caller goes through the property.
        /// </summary>
        public string CurrentDiskName
        {
            get
            {
                return this.currentDiskName;
            }
            set
            {
                if (this.currentDiskName == value)
                {
                    return;
                }
                this.currentDiskName = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Double equality is exact here: 0.1 + 0.2 stored after 0.3 counts as a change and
        /// notifies, because the two values differ in their last bits.
        /// </summary>
        public double CurrentDiskUseSize
        {
            get
            {
                return this.currentDiskUseSize;
            }
            set
            {
                if (this.currentDiskUseSize == value)
                {
                    return;
                }
                this.currentDiskUseSize = value;
                this.RaisePropertyChanged();
            }
        }

        public long CurrentDiskTotalSize
        {
            get
            {
                return this.currentDiskTotalSize;
            }
            set
            {
                if (this.currentDiskTotalSize == value)
                {
                    return;
                }
                this.currentDiskTotalSize = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// DistributeDiskInfo reads this index and hands it to BasicWorkAPI.ApplyDiskSelection;
        /// ResetDiskInfo writes 0 to the field directly without notifying.
        /// </summary>
        public int CurrentDiskIndex
        {
            get
            {
                return this.currentDiskIndex;
            }
            set
            {
                if (this.currentDiskIndex == value)
                {
                    return;
                }
                this.currentDiskIndex = value;
                this.RaisePropertyChanged();
            }
        }

        public string CurrentPartMountpoint
        {
            get
            {
                return this.currentPartMountpoint;
            }
            set
            {
                if (this.currentPartMountpoint == value)
                {
                    return;
                }
                this.currentPartMountpoint = value;
                this.RaisePropertyChanged();
            }
        }

        public string CurrentPartitionName
        {
            get
            {
                return this.currentPartitionName;
            }
            set
            {
                if (this.currentPartitionName == value)
                {
                    return;
                }
                this.currentPartitionName = value;
                this.RaisePropertyChanged();
            }
        }

        public bool CurrentDiskIsSystem
        {
            get
            {
                return this.currentDiskIsSystem;
            }
            set
            {
                if (this.currentDiskIsSystem == value)
                {
                    return;
                }
                this.currentDiskIsSystem = value;
                this.RaisePropertyChanged();
            }
        }

        public bool CurrentDiskIsDynamic
        {
            get
            {
                return this.currentDiskIsDynamic;
            }
            set
            {
                if (this.currentDiskIsDynamic == value)
                {
                    return;
                }
                this.currentDiskIsDynamic = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// StartOperation sets the backing field to true for operations that create partitions, and
        /// BuildOperationNotice and PrepareOperation show SamePartFormatConvertNotNec while it is
        /// true.
        /// </summary>
        public bool CurrentDiskIsMBRType
        {
            get
            {
                return this.currentDiskIsMBRType;
            }
            set
            {
                if (this.currentDiskIsMBRType == value)
                {
                    return;
                }
                this.currentDiskIsMBRType = value;
                this.RaisePropertyChanged();
            }
        }

        public bool CurrentDiskIsUnType
        {
            get
            {
                return this.currentDiskIsUnType;
            }
            set
            {
                if (this.currentDiskIsUnType == value)
                {
                    return;
                }
                this.currentDiskIsUnType = value;
                this.RaisePropertyChanged();
            }
        }

        public bool InitDiskTypeIsMBR
        {
            get
            {
                return this.initDiskTypeIsMBR;
            }
            set
            {
                if (this.initDiskTypeIsMBR == value)
                {
                    return;
                }
                this.initDiskTypeIsMBR = value;
                this.RaisePropertyChanged();
            }
        }

        public bool CurrentDiskCanDeleteAllPart
        {
            get
            {
                return this.currentDiskCanDeleteAllPart;
            }
            set
            {
                if (this.currentDiskCanDeleteAllPart == value)
                {
                    return;
                }
                this.currentDiskCanDeleteAllPart = value;
                this.RaisePropertyChanged();
            }
        }

        public bool CurrentDiskCanInitDisk
        {
            get
            {
                return this.currentDiskCanInitDisk;
            }
            set
            {
                if (this.currentDiskCanInitDisk == value)
                {
                    return;
                }
                this.currentDiskCanInitDisk = value;
                this.RaisePropertyChanged();
            }
        }

        public bool CurrentDiskCanCloneDisk
        {
            get
            {
                return this.currentDiskCanCloneDisk;
            }
            set
            {
                if (this.currentDiskCanCloneDisk == value)
                {
                    return;
                }
                this.currentDiskCanCloneDisk = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Compared by reference, so replacing the summary with a new ShowSmartInfo holding equal
        /// values still notifies, while reassigning the same object does not.
        /// </summary>
        public ShowSmartInfo CurrentDiskSmartInfo
        {
            get
            {
                return this.currentDiskSmartInfo;
            }
            set
            {
                if (this.currentDiskSmartInfo == value)
                {
                    return;
                }
                this.currentDiskSmartInfo = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// RefreshDiskSmartInfo sets this to false and back to true around reading a new summary,
        /// which gives bound views two separate notifications.
        /// </summary>
        public bool IsShowDiskSmartInfo
        {
            get
            {
                return this.isShowDiskSmartInfo;
            }
            set
            {
                if (this.isShowDiskSmartInfo == value)
                {
                    return;
                }
                this.isShowDiskSmartInfo = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Does no setup; all loading happens in OnPageLoaded when the page is shown.
        /// </summary>
        public PartitionManagerSingleTaskVM()
        {
        }

        /// <summary>
        /// Runs each time the page loads: the disk list is refreshed first, then a disk and
        /// partition are selected, moving to the main page if the global selection is incomplete or
        /// a volume merge fails.
        /// </summary>
        protected override void OnPageLoaded()
        {
            // Refreshing before the null checks means DiskInfoDatas is current even when the
            // method leaves early for the main page.
            this.RefreshDiskList();
            // Both a current disk and a selected partition are required; with either missing, the
            // state is logged, the host goes to the main page and the page is reset.
            if (GlobalVariable.CurrentDisk == null || GlobalVariable.CurrentSelectedPartition == null)
            {
                this.LogError(string.Concat("Error in the PartitionManagerSingleTaskVM constructor: ", new
                {
                    GlobalVariable.CurrentDisk,
                    GlobalVariable.CurrentSelectedPartition
                }));
                this.host.DisplayGotoMainPage();
                this.ResetPage();
                return;
            }
            // The && binds tighter than ||, so this reads "dynamic disk, or (changes not applied
            // at once and an operation already in progress)". Example: a dynamic disk always takes
            // this branch, and a basic disk with OperationInProgress None goes to the else branch.
            if (GlobalVariable.CurrentDisk.Is_dynamic || !GlobalVariable.ApplyChangesFromTaskOnTime && GlobalVariable.OperationInProgress != PartitionOperationType.None)
            {
                this.SelectDiskAndPartition(null, null);
            }
            else
            {
                if (GlobalVariable.IsMoveVolume)
                {
                    // While a volume is being moved, the selected partition is merged
                    // with the free space around it. If the merge gives null, the page returns to
                    // the main page.
                    GlobalVariable.EverSelectedPartInfo = MergeDataInfo.MergTwoPartData(GlobalVariable.CurrentDisk, GlobalVariable.CurrentSelectedPartition, GlobalVariable.CurrentChoosePartFreeInfo, GlobalVariable.CurrentChooseNextPartFreeInfo);
                    if (GlobalVariable.EverSelectedPartInfo == null)
                    {
                        Log.LogInfo(string.Concat("Error in the PartitionManagerSingleTaskVM constructor, try to update disk partition info: ", new
                        {
                            Everincomingpartinfo = GlobalVariable.EverSelectedPartInfo,
                            GlobalVariable.CurrentDisk
                        }), "EverSelectedPartInfo", "PartManagerSingleTaskPageConstructor");
                        this.host.DisplayGotoMainPage();
                        this.ResetPage();
                        return;
                    }
                    // The merged partition replaces the host's single-partition info, so later
                    // pages work on the partition together with its neighbouring free space.
                    this.host.CurrentSinglePartInfo = GlobalVariable.EverSelectedPartInfo;
                }
                this.SelectDiskAndPartition(null, null);
            }
            // Reached only when selection succeeded; the early returns above leave the flag as it
            // was.
            this.isFirstLoad = false;
        }

        /// <summary>
        /// Runs at every unload: it releases the timer, logs and stores unfinished work when an
        /// operation started, reports a pending MBR conversion notice, resets global flags and
        /// always navigates to the single-partition resize page.
        /// </summary>
        protected override void OnPageUnLoaded()
        {
            // refreshTimer can be null, so cleanup is skipped when it was never assigned.
            if (this.refreshTimer != null)
            {
                this.refreshTimer.Elapsed -= new ElapsedEventHandler(this.OnRefreshTimerElapsed);
                this.refreshTimer.Stop();
                this.refreshTimer.Dispose();
            }
            // Only an operation started on this page with no partition still listed in
            // ExcutingPartitionName counts as finished for the logging below.
            if (this.operationStarted && !GlobalVariable.ExcutingPartitionName.Any())
            {
                // These four flags feed the log entry below, and flag3 (no operation in progress)
                // is reused in the condition further down.
                bool flag = !string.IsNullOrEmpty(GlobalVariable.MsgDeleteMasterDiskText);
                bool flag1 = !GlobalVariable.IsCloneDisk;
                bool flag2 = !GlobalVariable.IsInitializationDisk;
                bool flag3 = GlobalVariable.OperationInProgress == PartitionOperationType.None;
                if (GlobalVariable.ProFullVersionBuy)
                {
                    Log.LogInfo(string.Concat("\r\n    status when the current operation is completed.\r\n    \r\n    ", new
                    {
                        GlobalVariable.OperationCompletedButNotRestart,
                        NoOperationInProgress = flag3,
                        NotInitializationDisk = flag2,
                        NotCloneDisk = flag1,
                        HasDeleteMasterDiskText = flag
                    }), "OperationInProgress", "PartManagerSingleTaskPageUnLoaded");
                    // Cleared before the log is written, so even if writing fails the log is not
                    // written again on a later unload.
                    if (this.needWriteOperationLog)
                    {
                        this.needWriteOperationLog = false;
                        OperationLog operationLog = new OperationLog(OperateType.F2FS_Resize, string.Concat("The tool used to unload the F2FS partition, the PartitionID:", new
                        {
                            GlobalVariable.ExecutePartitionOperateID
                        }), "Tool interface unknown operation");
                        // The chosen file system and table type are appended in parentheses; for
                        // example NTFS on GPT gives " (NTFS) (GPT) " at the end of DescribeEN.
                        if (!string.IsNullOrEmpty(this.selectedFileSystem))
                        {
                            operationLog.DescribeEN += string.Format(" ({0})", this.selectedFileSystem);
                        }
                        if (!string.IsNullOrEmpty(this.selectedTableType))
                        {
                            operationLog.DescribeEN += string.Format(" ({0}) ", this.selectedTableType);
                        }
                        // A null summary means no SMART data could be read, and then nothing
                        // SMART-related is logged.
                        ShowSmartInfo smartInfo = this.ReadSmartSummary();
                        if (smartInfo != null)
                        {
                            Log.LogInfo(string.Concat("\r\n    output the disk SMART info when exiting the task page.\r\n    \r\n    ", new
                            {
                                smartinfo = smartInfo
                            }), "NigFWKOP75ijZK7Fkr", "PartManagerInnerError");
                            LogFileUtils.OutputOperationLog(smartInfo.BuildToString(), "SMART");
                        }
                        OperationLog.BackupOperationLog(operationLog);
                    }
                }
                // Reads as IsFormatting || IsConvertingDiskType || IsPartitionRestore ||
                // (ProFullVersionBuy && flag3), since && binds tighter than ||.
                if (GlobalVariable.IsFormatting || GlobalVariable.IsConvertingDiskType || GlobalVariable.IsPartitionRestore || GlobalVariable.ProFullVersionBuy && flag3)
                {
                    Log.LogInfo(string.Concat("The process is still running when the task page exits.\r\n{", new
                    {
                        GlobalVariable.IsFormatting,
                        GlobalVariable.IsConvertingDiskType,
                        GlobalVariable.IsPartitionRestore,
                        GlobalVariable.OperationInProgress
                    }, "}\r\n"), "PartManagerSinglePageUnloaded", "PartManagerInnerError");
                    // The stored operation is matched by the selected partition's Uuid; when the
                    // store reports success a note is written that the work completes at the next
                    // start.
                    if (SortApi.CompleteStoreCurrentApplyPartitionOperateDate((PartitionOperation op) => op.PartitionID == GlobalVariable.CurrentSelectedPartition.Uuid))
                    {
                        LogFileUtils.OutputOperationLog("The current operation process will wait for the program to finish during the next startup", TsLocalization.FindStringByLocal("OperateSucess"));
                    }
                }
            }
            // One-shot notice: the flag is cleared first, then the message is built with "4"
            // placed into PartNumConversionErr. Chinese text joins the follow-up with a line
            // break, other languages with a space and a trailing "?".
            if (GlobalVariable.DisplayToMbrPartNotCompleted)
            {
                GlobalVariable.DisplayToMbrPartNotCompleted = false;
                string str = string.Format(TsLocalization.FindStringByLocal("PartNumConversionErr"), "4");
                if (TsLocalization.CurrentLanguageIsChinese)
                {
                    str = string.Concat(str, "\r\n", TsLocalization.FindStringByLocal("ChangDiskToGptorMbrThenResolution"));
                }
                else
                {
                    str = string.Concat(str, " ", TsLocalization.FindStringByLocal("ChangDiskToGptorMbrThenResolution"), "?");
                }
                Log.LogInfo(str, "PartManagerInnerError", "PartManagerInnerError");
                LogFileUtils.OutputOperationLog(str, TsLocalization.FindStringByLocal("ConvertingDiskToMBR"));
            }
            // These global flags are reset on every unload, whether or not an operation started,
            // so the next page begins without move, clone, format or apply-now modes.
            GlobalVariable.IsMoveVolume = false;
            GlobalVariable.IsCloneDisk = false;
            GlobalVariable.IsMerageUnallocateSpace = false;
            GlobalVariable.IsInitializationDisk = false;
            GlobalVariable.IsKeepOriginPartBySettingSize = false;
            GlobalVariable.IsFormatting = false;
            GlobalVariable.IsCompactVHD = false;
            GlobalVariable.ApplyChangesFromTaskOnTime = false;
            GlobalVariable.CurrentSelectedPartitionUserChoice = PartitionSometimeChoice.CurrentChoiceNone;
            GlobalVariable.StorageSpaceIsReady = true;
            // The snapshot is taken after the resets; with a null selected partition Create
            // returns an empty snapshot whose Offset and Size are 0, and those zeros are what the
            // resize page receives.
            this.selectedPartitionSnapshot = PartitionManagerSingleTaskVM.PartitionSnapshot.Create(GlobalVariable.CurrentSelectedPartition, false);
            // The null-conditional reads let navigation go ahead with null ids when no disk or
            // partition is selected; newCreatedInfo is passed both at the top level and inside
            // InfoData.
            PageParamInfo pageParamInfo = new PageParamInfo()
            {
                OperateType = this.ChosenOperation,
                EverNewCreatedInfo = this.newCreatedInfo,
                DiskID = GlobalVariable.CurrentDisk?.Device_id,
                FileSysType = GlobalVariable.CurrentSelectedPartition?.System_type,
                InfoData = new PartitionManagerBaseModel.PartitionInfoArgs()
                {
                    DiskHardwareID = GlobalVariable.CurrentDisk?.Device_id,
                    Offset = this.selectedPartitionSnapshot.Offset,
                    NewCreatedInfo = this.newCreatedInfo
                },
                Conversion = new PartitionManagerBaseModel.ConversionInfoArgs()
                {
                    ConversionFSTypeStr = GlobalVariable.DispalyPartitionFSType,
                    ConversionSize = this.selectedPartitionSnapshot.Size
                }
            };
            // Navigation happens at every unload, whichever path above was taken.
            this.host.Navigate(NaviEnum.SinglePartResizePage, pageParamInfo);
        }

        /// <summary>
        /// After returning from another page, the partition created by the last CreatePartition is
        /// selected again when it still exists on the current disk; otherwise the selection is left
        /// unchanged.
        /// </summary>
        protected override void OnBackToMain(OperateType operateType)
        {
            if (GlobalVariable.CurrentDisk != null && this.newCreatedInfo != null && this.IsNewCreatedDisk(GlobalVariable.CurrentDisk))
            {
                // Matches on Item2, the Uuid saved when the operation started; a partition whose
                // Uuid has changed since then is not found.
                PartitionInfo partitionInfo = GlobalVariable.CurrentDisk.Partitions.FirstOrDefault<PartitionInfo>((PartitionInfo e) => e.Uuid == this.newCreatedInfo.Item2);
                if (partitionInfo != null)
                {
                    this.SelectDiskAndPartition(partitionInfo, null);
                }
            }
        }

        /// <summary>
        /// Same reselection as OnBackToMain but triggered by a disk information update, without
        /// reloading the disk first.
        /// </summary>
        protected override void OnUpdateDiskInfo()
        {
            if (GlobalVariable.CurrentDisk != null && this.newCreatedInfo != null && this.IsNewCreatedDisk(GlobalVariable.CurrentDisk))
            {
                PartitionInfo partitionInfo = GlobalVariable.CurrentDisk.Partitions.FirstOrDefault<PartitionInfo>((PartitionInfo e) => e.Uuid == this.newCreatedInfo.Item2);
                if (partitionInfo != null)
                {
                    this.SelectDiskAndPartition(partitionInfo, null);
                }
            }
        }

        /// <summary>
        /// Reloads the current disk from the API, reselects the newly created partition if present,
        /// then reselects the disk entry in the list so its view matches the reloaded data.
        /// </summary>
        protected override void OnRefreshDisk()
        {
            // Reloading first makes the Partitions searched below reflect the disk as it is now
            // rather than the cached list.
            this.ReloadCurrentDisk();
            if (GlobalVariable.CurrentDisk != null && this.newCreatedInfo != null && this.IsNewCreatedDisk(GlobalVariable.CurrentDisk))
            {
                PartitionInfo partitionInfo = GlobalVariable.CurrentDisk.Partitions.FirstOrDefault<PartitionInfo>((PartitionInfo e) => e.Uuid == this.newCreatedInfo.Item2);
                if (partitionInfo != null)
                {
                    this.SelectDiskAndPartition(partitionInfo, null);
                }
            }
            // The disk list can be null or empty right after a failed refresh, and then no
            // reselection is attempted.
            if (GlobalVariable.CurrentDisk != null && this.diskInfoDatas != null && this.diskInfoDatas.Any<DiskInfo>())
            {
                string hardwareID = GlobalVariable.CurrentDisk.Device_id;
                DiskInfo diskInfo = this.diskInfoDatas.FirstOrDefault<DiskInfo>((DiskInfo e) => e.Device_id == hardwareID);
                if (diskInfo != null)
                {
                    this.ReselectDisk(diskInfo);
                }
            }
        }

        /// <summary>
        /// obj carries the disk index; its ToString() is compared to DiskInfo.Index.ToString()
        /// below. A null argument is ignored.
        /// </summary>
        protected override void OnDiskSelected(object obj)
        {
            if (obj == null)
            {
                return;
            }
            // The selection is reset before the dynamic check, so a dynamic disk still gets a
            // fresh selection but no further processing.
            this.SelectDiskAndPartition(null, null);
            if (GlobalVariable.CurrentDisk.Is_dynamic)
            {
                return;
            }
            // Captured before the reload so it can be replaced by PartEdit below and written back
            // once at the end.
            PartitionOperationType operationType = this.ChosenOperation;
            string diskIndex = obj.ToString();
            this.ReloadCurrentDisk();
            List<DiskInfo> diskInfoDatas = this.DiskInfoDatas.ToList<DiskInfo>();
            // The redirect runs only while an operation is in progress, the captured operation is
            // not a partition edit, and the current disk is a data disk.
            if (this.IsOperationInProgress<PartitionOperationType>() && !this.IsPartEdit(operationType) && GlobalVariable.IsDataDisk(GlobalVariable.CurrentDisk))
            {
                // The nullable result is null when no list entry has this index; GetValueOrDefault
                // then gives false and the block is entered, the same as an entry with IsDataDisk
                // false.
                bool? isDataDisk = diskInfoDatas.FirstOrDefault<DiskInfo>((DiskInfo e) => e.Index.ToString() == diskIndex)?.IsDataDisk;
                if (!isDataDisk.GetValueOrDefault())
                {
                    // Sorting by Total_size descending makes this the largest partition that is
                    // not a normal user partition; for sizes 500 GB, 100 MB and 16 MB it tests the
                    // 500 GB one first.
                    PartitionInfo partitionInfo = GlobalVariable.CurrentDisk.Partitions.OrderByDescending<PartitionInfo, double>((PartitionInfo e) => e.Total_size).FirstOrDefault<PartitionInfo>((PartitionInfo e) => !GlobalVariable.IsNormalPartForUser(e));
                    // No candidate, or a candidate that is an ESP or MSR partition, sends the user
                    // to the main page instead of editing it.
                    if (partitionInfo == null || partitionInfo.Partition_type == PartitionType.ESP || partitionInfo.Partition_type == PartitionType.MSR)
                    {
                        this.host.DisplayGotoMainPage();
                        this.ResetPage();
                    }
                    else
                    {
                        this.SelectDiskAndPartition(partitionInfo, null);
                        operationType = PartitionOperationType.PartEdit;
                        this.selectedFileSystem = partitionInfo.System_type.ToString();
                        // HasFlag means any partition type that includes the GPT bit reports
                        // "GPT"; everything else reports "MBR".
                        this.selectedTableType = (partitionInfo.Partition_type.HasFlag(PartitionType.GPT) ? "GPT" : "MBR");
                        Log.LogInfo(string.Concat("change to current operation: EnableNoDataAlignmentfordataCollection = false\r\nPartitionOperationType = ", new
                        {
                            GlobalVariable.CurrentDisk.DiskExtraInfo.EnableNoDataAlignmentfordataCollection,
                            operationType = operationType
                        }, "}\r\n"), "DataDisk", "PartManagerInnerError");
                        // Turned off after the current value has been logged, so the log records
                        // the state before the change.
                        GlobalVariable.CurrentDisk.DiskExtraInfo.EnableNoDataAlignmentfordataCollection = false;
                    }
                }
            }
            this.ChosenOperation = operationType;
            // CheckConvertToMbr builds its notice only when the final ChosenOperation is
            // ConvertingDiskTypeToMBR.
            this.CheckConvertToMbr();
        }

        /// <summary>
        /// obj is the partition identifier; the disk is reloaded before the lookup so the search
        /// uses current partition data.
        /// </summary>
        protected override void OnPartitionSelected(object obj)
        {
            if (obj == null)
            {
                return;
            }
            this.ReloadCurrentDisk();
            // Item2 is fixed at -1, so the first lookup matches only a partition whose Disk_offset
            // equals -1; otherwise the partition whose Uuid equals obj.ToString() is used.
            Tuple<string, long> tuple1 = new Tuple<string, long>(obj.ToString(), -1L);
            this.SelectDiskAndPartition(null, null);
            PartitionInfo partitionInfo = GlobalVariable.CurrentDisk.Partitions.FirstOrDefault<PartitionInfo>((PartitionInfo e) => e.Disk_offset == tuple1.Item2);
            if (partitionInfo == null)
            {
                partitionInfo = GlobalVariable.CurrentDisk.Partitions.FirstOrDefault<PartitionInfo>((PartitionInfo e) => e.Uuid == tuple1.Item1);
            }
            // If neither lookup matches, null is passed on to SelectDiskAndPartition.
            this.SelectDiskAndPartition(partitionInfo, null);
            this.CheckConvertToMbr();
        }

        /// <summary>
        /// Each command getter builds a new DelegateCommand on every read. Where a second lambda is
        /// given, the command cannot execute while IsOperationInProgress reports an operation
        /// running.
        /// </summary>
        public DelegateCommand<object> ExecutePartitionOperation
        {
            get
            {
                return new DelegateCommand<object>((object e) => this.RunPartitionOperation(e), (object e) => !this.IsOperationInProgress<PartitionOperationType>());
            }
        }

        public DelegateCommand ExecuteCloneDiskOperate
        {
            get
            {
                return new DelegateCommand(() => this.CloneDisk(), () => !this.IsOperationInProgress<PartitionOperationType>());
            }
        }

        public DelegateCommand ExecuteDeleteAllPartOperate
        {
            get
            {
                return new DelegateCommand(() => this.DeleteAllPartitions(), () => !this.IsOperationInProgress<PartitionOperationType>());
            }
        }

        public DelegateCommand ExecuteInitializationDiskOperate
        {
            get
            {
                return new DelegateCommand(() => this.InitializeDisk(), () => !this.IsOperationInProgress<PartitionOperationType>());
            }
        }

        /// <summary>
        /// This command and the GPT conversion and button-initialization commands below have no
        /// can-execute check; ConvertDiskToGpt and InitializeDiskByButton check for a running
        /// operation themselves and log instead.
        /// </summary>
        public DelegateCommand ExecuteGotoDiskCleanupOperate
        {
            get
            {
                return new DelegateCommand(() => this.GotoDiskCleanup());
            }
        }

        public DelegateCommand ExecuteDiskTypeConverterToGPTOperate
        {
            get
            {
                return new DelegateCommand(() => this.ConvertDiskToGpt());
            }
        }

        public DelegateCommand ExecuteDiskTypeConverterToMBROperate
        {
            get
            {
                return new DelegateCommand(() => this.ConvertDiskToMbr(), () => !this.IsOperationInProgress<PartitionOperationType>());
            }
        }

        public DelegateCommand ExecuteBtnInitializationDiskOperate
        {
            get
            {
                return new DelegateCommand(() => this.InitializeDiskByButton());
            }
        }

        public DelegateCommand<object> ExecuteShowAutoResizeOperate
        {
            get
            {
                return new DelegateCommand<object>((object e) => this.ShowAutoResize(e));
            }
        }

        public DelegateCommand<object> ExecuteLeftSinglePartitionSelected
        {
            get
            {
                return new DelegateCommand<object>((object e) => this.SelectLeftPartitionOperation(e));
            }
        }

        public DelegateCommand<object> ExecuteRightSinglePartitionSelected
        {
            get
            {
                return new DelegateCommand<object>((object e) => this.SelectRightPartitionOperation(e));
            }
        }

        public DelegateCommand ExcuteDiskSmartShowDialogCommand
        {
            get
            {
                return new DelegateCommand(() => this.ShowDiskSmartDialog());
            }
        }

        public DelegateCommand ExcuteDiskStabilityTestCommand
        {
            get
            {
                return new DelegateCommand(() => this.RunDiskStabilityTest());
            }
        }

        public DelegateCommand ExcuteDiskBadSectorScanCommand
        {
            get
            {
                return new DelegateCommand(() => this.RunDiskBadSectorScan());
            }
        }

        /// <summary>
        /// Expects a List&lt;string&gt; whose first entry is an operation name; any other argument
        /// type, or an empty list, does nothing.
        /// </summary>
        private void RunPartitionOperation(object e)
        {
            List<string> strs = e as List<string>;
            string operation = strs?.FirstOrDefault<string>();
            if (operation == null)
            {
                return;
            }
            // A whole-disk clone does not go through ShowAutoResize; CloneDisk sets its own
            // operation.
            if (operation == PartitionOperationType.PartitionCloneWithoutCreatePartition.ToString())
            {
                this.CloneDisk();
                return;
            }
            // Only names in this list are forwarded; for example ["FormatPartition"] reaches
            // ShowAutoResize with the whole list, while a name not listed, such as
            // "InitializationDisk", is ignored.
            PartitionOperationType[] resizeOperations = new PartitionOperationType[]
            {
                PartitionOperationType.MergeUnallocated,
                PartitionOperationType.PartDelete,
                PartitionOperationType.FileRecovery,
                PartitionOperationType.PartInspection,
                PartitionOperationType.UserConsole,
                PartitionOperationType.FormatPartition,
                PartitionOperationType.Open_VHDAssistant,
                PartitionOperationType.PartitionClone,
                PartitionOperationType.PartEdit,
                PartitionOperationType.ChangePartitionSID,
                PartitionOperationType.CreatePartition,
                PartitionOperationType.TrimFreeSpace,
                PartitionOperationType.ChangeDriveLetter,
                PartitionOperationType.SplitPartition,
                PartitionOperationType.MergePartition,
                PartitionOperationType.ShowHidePartition,
                PartitionOperationType.ExFATToFAT32,
                PartitionOperationType.BitLocker,
                PartitionOperationType.PartitionProperties
            };
            // Matching is by enum name text, so the string must equal the member name exactly,
            // including case.
            if (resizeOperations.Any<PartitionOperationType>((PartitionOperationType op) => op.ToString() == operation))
            {
                this.ShowAutoResize(e);
            }
        }

        /// <summary>
        /// Chooses the clone operation unless one is already running, in which case only a log
        /// entry is written.
        /// </summary>
        private void CloneDisk()
        {
            if (this.IsOperationInProgress<PartitionOperationType>())
            {
                Log.LogInfo(string.Concat(TsLocalization.FindStringByLocal("Executing"), ": ", this.ChosenOperation), "OperationInProgress", "PartManagerInnerError");
                return;
            }
            this.needWriteOperationLog = false;
            this.BiLKbItkkq();
            // When currentDiskCanInitDisk is false the selected partition becomes the target; when
            // true the previous notice is cleared with true instead of taking a target.
            if (!this.currentDiskCanInitDisk)
            {
                this.TakeTargetPartition(this.host.GetSelectedPartition, null);
            }
            else
            {
                this.ClearLastNotice(true);
            }
            this.ChosenOperation = PartitionOperationType.PartitionCloneWithoutCreatePartition;
        }

        /// <summary>
        /// Queues a DeletePart operation for every allocated partition of the current disk that can
        /// be found again in the page's disk list, after removing pending operations that would
        /// conflict, then asks the host to apply the deletes.
        /// </summary>
        private void DeleteAllPartitions()
        {
            IEnumerable<PartitionInfo> diskPartitions = GlobalVariable.CurrentDisk.Partitions;
            if (diskPartitions != null)
            {
                // If any partition is a system or boot partition, the confirmation message is
                // shown first, and the method returns unless the user confirms it.
                if (diskPartitions.Any<PartitionInfo>((PartitionInfo p) => p.Is_system_partition || p.Boot_indicator))
                {
                    // If no DeleteAllPartition message exists, no confirmation is shown and the
                    // deletion goes ahead.
                    TranslatedMsgInfo endData = ConfirmInfo.BaseInfo.Where<TranslatedMsgInfo>((TranslatedMsgInfo info) => info.Conditions == GlobalTranslatedMsg.DeleteAllPartition).FirstOrDefault<TranslatedMsgInfo>();
                    if (endData != null)
                    {
                        this.pendingConfirmation = endData;
                        this.fgPqr0bI3V = true;
                        this.confirmationTitle = TsLocalization.FindStringByLocal("DelAllPart");
                        string confirm = TsLocalization.FindStringByLocal("OK");
                        // The dialog result is compared with the localized OK text; Cancel or any
                        // other result, including closing the dialog, ends the method without
                        // changes.
                        if (this.host.MessageDisplay(endData.Describe, MsgType.Confirm, new List<string>() { confirm, TsLocalization.FindStringByLocal("Cancel") }) != confirm)
                        {
                            return;
                        }
                    }
                }
            }
            // The page's own list entry for the disk is needed so each partition can be matched
            // against it; a missing entry or missing partition lists only produces a log entry.
            string currentHardwareID = GlobalVariable.CurrentDisk.Device_id;
            DiskInfo diskInfo = this.DiskInfoDatas?.FirstOrDefault<DiskInfo>((DiskInfo d) => d.Device_id == currentHardwareID);
            if (diskInfo == null || diskInfo.Partitions == null || GlobalVariable.CurrentDisk.Partitions == null)
            {
                Log.LogInfo(string.Concat("The partition information in the current disk or task page is not read correctly, and the current operation may fail\r\n", new
                {
                    newdisk = diskInfo,
                    curdisk = GlobalVariable.CurrentDisk
                }), "CurDiskOrNewDiskPartitonsIsNull", "PartManagerSingleTaskPageConstructor");
            }
            else
            {
                List<DiskInfo> confirmDisks = new List<DiskInfo>() { diskInfo };
                // Only allocated partitions that FindMatchingPartition locates in the list entry
                // by offset, mount point or Uuid are collected, by Uuid. Example: a disk with C:,
                // D: and unallocated space yields two Uuids.
                List<string> strs = GlobalVariable.CurrentDisk.Partitions
                    .Where<PartitionInfo>((PartitionInfo p) => p.System_type != FileSystemType.Unallocated)
                    .Where<PartitionInfo>((PartitionInfo p) => PartitionManagerSingleTaskVM.FindMatchingPartition(confirmDisks, PartitionManagerSingleTaskVM.PartitionSnapshot.Create(p, false)) != null)
                    .Select<PartitionInfo, string>((PartitionInfo p) => p.Uuid)
                    .ToList<string>();
                // Copied first so that removing pending operations does not change the sequence
                // being filtered.
                List<PartitionOperation> partitionOperations = GlobalVariable.ApplyPartitionOperateData.ToList<PartitionOperation>();
                List<PartitionOperation> relatedOperations = partitionOperations.Where<PartitionOperation>((PartitionOperation op) => strs.Contains(op.PartitionID)).ToList<PartitionOperation>();
                if (relatedOperations.Any<PartitionOperation>())
                {
                    Log.LogInfo("Found the related partition operation, it needs to be canceled first.", "RemovePendingOperation", "PartManagerInnerError");
                    SortApi.RemovePondingOperate(relatedOperations, null);
                }
                // Every pending CreatePartition is dropped, whichever disk it targets.
                List<PartitionOperation> list = GlobalVariable.ApplyPartitionOperateData.Where<PartitionOperation>((PartitionOperation op) => op.Type == PartitionOperationType.CreatePartition).ToList<PartitionOperation>();
                if (list.Any<PartitionOperation>())
                {
                    Log.LogInfo("Found a CreatePart operation that has not yet been triggered, it can be deleted directly.", "RemovePendingOperation", "PartManagerInnerError");
                    SortApi.RemovePondingOperate(list, null);
                }
                // With no matching partitions nothing is queued and ApplyDeleteAllPart is not
                // called.
                if (strs.Any<string>())
                {
                    Log.LogInfo("Add the partition delete operation command to be executed.", "DeleteAllPartition", "PartManagerInnerError");
                    GlobalVariable.OperationTaskEverCreateNewPart = true;
                    // One DeletePart entry is added per Uuid, each carrying a description with
                    // that Uuid.
                    foreach (string partId in strs)
                    {
                        GlobalVariable.AddApplyPartitionOperate(OperateType.DeletePart, string.Concat("The tool page uses the delete all option, the part ID: ", partId), partId);
                        GlobalVariable.ConvertMbrToGptInOnlyWipePartition = true;
                    }
                    this.TakeTargetPartition(this.host.GetSelectedPartition, null);
                    GlobalVariable.FocusPendingOperationRed = true;
                    // The host applies the queued deletes for the current disk, then the disk is
                    // read again so the page shows the result.
                    this.host.ApplyDeleteAllPart(GlobalVariable.CurrentDisk);
                    this.ReloadCurrentDisk();
                }
            }
        }

        /// <summary>
        /// Sets InitializationDisk as the chosen operation after clearing the last notice; refuses
        /// and logs while another operation runs.
        /// </summary>
        private void InitializeDisk()
        {
            if (this.IsOperationInProgress<PartitionOperationType>())
            {
                Log.LogInfo(string.Concat(TsLocalization.FindStringByLocal("Executing"), ": ", this.ChosenOperation), "OperationInProgress", "PartManagerInnerError");
                return;
            }
            this.ClearLastNotice(false);
            this.ChosenOperation = PartitionOperationType.InitializationDisk;
        }

        /// <summary>
        /// Resets the selection, goes to the main page and leaves the host a request to open
        /// initialization for this disk, tagged with the SinglePartTask path as an int.
        /// </summary>
        private void GotoDiskCleanup()
        {
            Log.LogInfo("The disk selection button is clicked to go to the initialization or conversion type page.", "GotoInit", "PartManagerInnerError");
            this.SelectDiskAndPartition(null, null);
            this.host.DisplayGotoMainPage();
            // GlobalVariable.CurrentDisk must not be null here; its Device_id is read after
            // navigation has been requested.
            this.host.ExecuteDiskToSelectOperateType = Tuple.Create<string, PartitionOperationType, int>(GlobalVariable.CurrentDisk.Device_id, PartitionOperationType.InitializationDisk, (int)PagejumpPathType.SinglePartTask);
        }

        /// <summary>
        /// Chooses GPT conversion. fgPqr0bI3V is cleared first because BuildOperationNotice and
        /// PrepareOperation show 6TDiskGPTPartNotAccept while it is set.
        /// </summary>
        private void ConvertDiskToGpt()
        {
            if (this.IsOperationInProgress<PartitionOperationType>())
            {
                Log.LogInfo(string.Concat(TsLocalization.FindStringByLocal("Executing"), ": ", this.ChosenOperation), "OperationInProgress", "PartManagerInnerError");
                return;
            }
            this.fgPqr0bI3V = false;
            this.ClearLastNotice(false);
            this.ChosenOperation = PartitionOperationType.ConvertingDiskTypeToGPT;
        }

        /// <summary>
        /// Same as ConvertDiskToGpt but for MBR; the notice for it is built later by
        /// CheckConvertToMbr from a fresh disk measurement.
        /// </summary>
        private void ConvertDiskToMbr()
        {
            if (this.IsOperationInProgress<PartitionOperationType>())
            {
                Log.LogInfo(string.Concat(TsLocalization.FindStringByLocal("Executing"), ": ", this.ChosenOperation), "OperationInProgress", "PartManagerInnerError");
                return;
            }
            this.fgPqr0bI3V = false;
            this.ClearLastNotice(false);
            this.ChosenOperation = PartitionOperationType.ConvertingDiskTypeToMBR;
        }

        /// <summary>
        /// Like InitializeDisk, but it also calls RestoreRedisplayDialog so a dialog set aside
        /// earlier can be shown again.
        /// </summary>
        private void InitializeDiskByButton()
        {
            if (this.IsOperationInProgress<PartitionOperationType>())
            {
                Log.LogInfo(string.Concat(TsLocalization.FindStringByLocal("Executing"), ": ", this.ChosenOperation), "OperationInProgress", "PartManagerInnerError");
                return;
            }
            this.ClearLastNotice(false);
            this.ChosenOperation = PartitionOperationType.InitializationDisk;
            GlobalVariable.RequestRedisplayDialog.RestoreRedisplayDialog();
        }

        /// <summary>
        /// Chooses the operation named by the first list entry and takes the selected partition as
        /// its target; refuses while another operation runs.
        /// </summary>
        private void ShowAutoResize(object e)
        {
            if (this.IsOperationInProgress<PartitionOperationType>())
            {
                Log.LogInfo(string.Concat(TsLocalization.FindStringByLocal("Executing"), ": ", this.ChosenOperation), "OperationInProgress", "PartManagerInnerError");
                return;
            }
            List<string> strs = (e as List<string>) ?? new List<string>();
            string str = strs.FirstOrDefault<string>();
            // A list whose first two entries are equal is refused with an error log; for example
            // ["PartEdit", "PartEdit"] changes nothing.
            if (strs.Count > 1)
            {
                string str1 = strs[1];
                if (str == str1)
                {
                    Log.LogError("Different partitionoperation need to use different method", null, null, "PartManagerInnerError");
                    return;
                }
            }
            // ToEnum receives the current ChosenOperation as its second argument; the first string
            // may be null when the list was empty.
            PartitionOperationType partitionOperationType = str.ToEnum<PartitionOperationType>(this.ChosenOperation);
            // The target partition is taken before ChosenOperation changes, so the target belongs
            // to the selection in force when the command was issued.
            this.TakeTargetPartition(this.host.GetSelectedPartition, null);
            this.ChosenOperation = partitionOperationType;
        }

        /// <summary>
        /// Left and right selections share one handler.
        /// </summary>
        private void SelectLeftPartitionOperation(object e)
        {
            this.SelectRightPartitionOperation(e);
        }

        /// <summary>
        /// Does nothing while an operation runs or when no file system has been recorded for the
        /// selection.
        /// </summary>
        private void SelectRightPartitionOperation(object e)
        {
            if (this.IsOperationInProgress<PartitionOperationType>() || string.IsNullOrEmpty(this.selectedFileSystem))
            {
                return;
            }
            // "EXFAT" is turned into "exFAT" before comparing; every other name is compared as
            // stored.
            string str = (this.selectedFileSystem != "EXFAT" ? this.selectedFileSystem : "exFAT");
            List<string> strs = (e as List<string>) ?? new List<string>();
            string str1 = strs.FirstOrDefault<string>();
            if (strs.Count > 1)
            {
                string str2 = strs[1];
                if (str1 == str2)
                {
                    Log.LogError("Different partitionoperation need to use different method", null, null, "PartManagerInnerError");
                    return;
                }
            }
            PartitionOperationType partitionOperationType = str1.ToEnum<PartitionOperationType>(this.ChosenOperation);
            Log.LogInfo(partitionOperationType.ToString(), "SinglePartRightFunc");
            // The target is taken only when the first list entry equals the file-system name.
            // Example: selectedFileSystem "NTFS" with ["NTFS"] takes the target and sets the
            // operation.
            if (str.Equals(str1))
            {
                this.TakeTargetPartition(this.host.GetSelectedPartition, null);
                this.ChosenOperation = partitionOperationType;
            }
            else if (!this.recoverableFileSystems.Contains(str.ToUpper()))
            {
                Log.LogInfo(string.Concat("\r\nfile system is not ", str, ", use the file recovery need to format partition first, the err operation:", this.ChosenOperation, "\r\n"), "FileRecovery", "PartManagerSinglePage");
            }
            else
            {
                this.ChosenOperation = partitionOperationType;
            }
        }

        /// <summary>
        /// Shows the SMART panel, filling CurrentDiskSmartInfo through DistributeDiskInfo, and
        /// falls back to a summary built from the disk and its first partition when no SMART data
        /// was read.
        /// </summary>
        private void ShowDiskSmartDialog()
        {
            PartitionInfo partitionInfo;
            this.ClearLastNotice(false);
            this.DistributeDiskInfo();
            this.IsShowDiskSmartInfo = true;
            // The fallback needs at least one partition; a disk without partitions leaves
            // CurrentDiskSmartInfo null while the panel is shown.
            if (this.currentDiskSmartInfo == null && (partitionInfo = GlobalVariable.CurrentDisk.Partitions.FirstOrDefault()) != null)
            {
                ShowSmartInfo items1 = new ShowSmartInfo()
                {
                    DiskIndex = GlobalVariable.CurrentDisk.Index,
                    DiskType = GlobalVariable.CurrentDisk.Dpt_type.GetDescription<PartitionTableType>(),
                    DiskName = GlobalVariable.CurrentDisk.Name,
                    InterfaceType = GlobalVariable.CurrentDisk.Bus_type.GetDescription<InterfaceType>()
                };
                // A null Free_size becomes 0 through GetValueOrDefault, so the panel shows a zero
                // size instead of failing.
                double? nullable = partitionInfo.Free_size;
                items1.DiskFreeSpace = SizeStringHelper.ByteToString(nullable.GetValueOrDefault(), 2, SizeUnit.Auto, true);
                nullable = partitionInfo.Total_size;
                items1.DiskSize = SizeStringHelper.ByteToString(nullable.GetValueOrDefault(), 2, SizeUnit.Auto, true);
                // AllowMaximumLBA is a sector count; multiplying by DiskBase.SectorSize gives
                // bytes before the size is turned into text with two decimals and an automatic
                // unit.
                items1.AllowMaximumLBA = SizeStringHelper.ByteToString(GlobalVariable.CurrentDisk.AllowMaximumLBA * DiskBase.SectorSize, 2, SizeUnit.Auto, true);
                this.CurrentDiskSmartInfo = items1;
                // The fallback path is logged at error level together with the partition used to
                // build it.
                Log.LogError(string.Concat("Error in obtain disk smart information: ", new
                {
                    gPartition = partitionInfo,
                    PartitionData = partitionInfo
                }), null, null, "PartManagerInnerError");
            }
        }

        /// <summary>
        /// Clears the last notice and opens the stability test page for the current disk.
        /// </summary>
        private void RunDiskStabilityTest()
        {
            this.ClearLastNotice(false);
            this.NavigateToStabilityTest();
        }

        /// <summary>
        /// Clears the last notice and opens the bad-sector scan page for the current disk.
        /// </summary>
        private void RunDiskBadSectorScan()
        {
            this.ClearLastNotice(false);
            this.NavigateToSectorScan();
        }

        /// <summary>
        /// Navigation is skipped when EnsureDiskChosen returns false.
        /// </summary>
        private void NavigateToStabilityTest()
        {
            if (!this.EnsureDiskChosen())
            {
                return;
            }
            // IndexID carries the numeric disk index, while Index receives the partition table
            // type's description text.
            DiskGaContext diskGaContext = new DiskGaContext()
            {
                IndexID = GlobalVariable.CurrentDisk.Index,
                Index = GlobalVariable.CurrentDisk.Dpt_type.GetDescription<PartitionTableType>(),
                DiskType = GlobalVariable.CurrentDisk.Dpt_type
            };
            PageParamInfo pageParamInfo = new PageParamInfo()
            {
                OperateType = this.ChosenOperation,
                DiskID = GlobalVariable.CurrentDisk?.Device_id,
                InfoData = new DiskManagerBaseModel.DiskFunctionModule()
                {
                    DiskData = diskGaContext
                }
            };
            this.host.Navigate(NaviEnum.StabilityTestPage, pageParamInfo);
        }

        /// <summary>
        /// Builds the same disk parameters as NavigateToStabilityTest but opens the sector scan
        /// page.
        /// </summary>
        private void NavigateToSectorScan()
        {
            if (!this.EnsureDiskChosen())
            {
                return;
            }
            DiskGaContext diskGaContext = new DiskGaContext()
            {
                IndexID = GlobalVariable.CurrentDisk.Index,
                Index = GlobalVariable.CurrentDisk.Dpt_type.GetDescription<PartitionTableType>(),
                DiskType = GlobalVariable.CurrentDisk.Dpt_type
            };
            PageParamInfo pageParamInfo = new PageParamInfo()
            {
                OperateType = this.ChosenOperation,
                DiskID = GlobalVariable.CurrentDisk?.Device_id,
                InfoData = new DiskManagerBaseModel.DiskFunctionModule()
                {
                    DiskData = diskGaContext
                }
            };
            this.host.Navigate(NaviEnum.SectorScanPage, pageParamInfo);
        }

        /// <summary>
        /// Finds again the partition described by a snapshot in a disk list. The disk is matched by
        /// hardware id (a null id takes the first disk), then the partition by offset, then by
        /// mount point when the snapshot has one, then by Uuid. Example: an offset that moved but a
        /// kept drive letter is matched on the mount point.
        /// </summary>
        private static PartitionInfo FindMatchingPartition(IEnumerable<DiskInfo> e, PartitionManagerSingleTaskVM.PartitionSnapshot o)
        {
            if (e == null || o == null)
            {
                return null;
            }
            // A snapshot without a DiskHardwareId matches the first disk in the list, whatever its
            // id.
            DiskInfo diskInfo = e.FirstOrDefault<DiskInfo>((DiskInfo d) => o.DiskHardwareId == null || d.Device_id == o.DiskHardwareId);
            // A missing disk or an empty partition list is logged and returns null instead of
            // searching.
            if (diskInfo == null || diskInfo.Partitions == null || diskInfo.Partitions.Count == 0)
            {
                Log.LogInfo(string.Concat("Error in obtain disk smart information: ", new
                {
                    TaskOfExecute = diskInfo,
                    Originalpartinfo = o
                }), "CurDiskOrNewDiskPartitonsIsNull", "PartManagerInnerError");
                return null;
            }
            PartitionInfo partitionInfo = diskInfo.Partitions.FirstOrDefault<PartitionInfo>((PartitionInfo p) => p.Disk_offset == o.Offset);
            // The mount-point step is skipped for an empty mount point, so partitions without a
            // drive letter can only match by offset or Uuid.
            if (partitionInfo == null && !string.IsNullOrEmpty(o.MountPoint))
            {
                partitionInfo = diskInfo.Partitions.FirstOrDefault<PartitionInfo>((PartitionInfo p) => p.Mount_point == o.MountPoint);
            }
            if (partitionInfo == null)
            {
                partitionInfo = diskInfo.Partitions.FirstOrDefault<PartitionInfo>((PartitionInfo p) => p.Uuid == o.PartitionId);
            }
            return partitionInfo;
        }

        /// <summary>
        /// For CreatePartition and ChangePartitionSID only, selects the first partition that has a
        /// mount point and a pending operation of some other type.
        /// </summary>
        private void SelectPartitionWithPendingOperation()
        {
            if (this.ChosenOperation == PartitionOperationType.CreatePartition || this.ChosenOperation == PartitionOperationType.ChangePartitionSID)
            {
                string currentHardwareID = GlobalVariable.CurrentDisk?.Device_id;
                DiskInfo diskInfo = this.DiskInfoDatas?.FirstOrDefault<DiskInfo>((DiskInfo d) => d.Device_id == currentHardwareID);
                if (diskInfo == null || diskInfo.Partitions == null || diskInfo.Partitions.Count == 0)
                {
                    Log.LogInfo(string.Concat("The partition information in the current disk or task page is not read correctly, and the current operation may fail\r\n", new
                    {
                        disk = diskInfo
                    }), "PageDistributionPartOEDSErr", "PartManagerInnerError");
                    return;
                }
                List<PartitionInfo> list = diskInfo.Partitions.ToList<PartitionInfo>();
                PartitionOperationType partitionOperationType = this.ChosenOperation;
                // Partition ids of pending operations whose type differs from the chosen one; the
                // pending list is copied before filtering.
                List<string> strs = GlobalVariable.ApplyPartitionOperateData.ToList<PartitionOperation>()
                    .Where<PartitionOperation>((PartitionOperation op) => op.Type != partitionOperationType)
                    .Select<PartitionOperation, string>((PartitionOperation op) => op.PartitionID)
                    .ToList<string>();
                // The first partition in list order with a non-empty mount point and one of those
                // ids wins; none leaves the selection unchanged.
                PartitionInfo partitionInfo = list.FirstOrDefault<PartitionInfo>((PartitionInfo p) => !string.IsNullOrEmpty(p.Mount_point) && strs.Contains(p.Uuid));
                if (partitionInfo != null)
                {
                    this.SelectDiskAndPartition(partitionInfo, null);
                }
            }
        }

        /// <summary>
        /// Clears the notice when an operation is running, then always takes ChosenOperation from
        /// GlobalVariable.OperationInProgress.
        /// </summary>
        private void RestoreOperationInProgress()
        {
            if (this.IsOperationInProgress<PartitionOperationType>())
            {
                this.ClearLastNotice(false);
                Log.LogInfo(this.ChosenOperation.ToString(), "OperationInProgress", "PartManagerInnerError");
            }
            this.ChosenOperation = GlobalVariable.OperationInProgress;
        }

        /// <summary>
        /// Handles the first string of a dialog result: the three delete messages set the matching
        /// pendingConfirmation and title and take the target, or re-run DeleteAllPartitions; any
        /// other string clears FocusPendingOperationRed. The five disk flags are then cleared
        /// directly without notifications.
        /// </summary>
        private void HandleConfirmResult(List<string> e, bool o)
        {
            // fgPqr0bI3V takes the passed flag before any branch, so callers passing false clear
            // it even when the string matches no message.
            this.fgPqr0bI3V = o;
            string first = e?.FirstOrDefault<string>();
            if (first != GlobalTranslatedMsg.DeletePartition.ToString())
            {
                if (first != GlobalTranslatedMsg.DeleteMasterDiskFirstPart.ToString())
                {
                    // The BitLocker callers pass BitlockerViewPartitionDetailed, which matches
                    // none of the three names and so ends up here.
                    if (first != GlobalTranslatedMsg.DeleteAllPartition.ToString())
                    {
                        GlobalVariable.FocusPendingOperationRed = false;
                    }
                    else
                    {
                        this.pendingConfirmation = ConfirmInfo.BaseInfo.Where<TranslatedMsgInfo>((TranslatedMsgInfo info) => info.Conditions == GlobalTranslatedMsg.DeleteAllPartition).FirstOrDefault<TranslatedMsgInfo>();
                        this.confirmationTitle = TsLocalization.FindStringByLocal("DelAllPart");
                        // Runs the whole delete-all flow again, including its own confirmation
                        // when system or boot partitions exist.
                        this.DeleteAllPartitions();
                    }
                }
                else
                {
                    this.pendingConfirmation = ConfirmInfo.BaseInfo.Where<TranslatedMsgInfo>((TranslatedMsgInfo info) => info.Conditions == GlobalTranslatedMsg.DeleteMasterDiskFirstPart).FirstOrDefault<TranslatedMsgInfo>();
                    this.confirmationTitle = TsLocalization.FindStringByLocal("SetMaintBoot");
                    this.TakeTargetPartition(this.host.GetSelectedPartition, null);
                }
            }
            else
            {
                this.pendingConfirmation = ConfirmInfo.BaseInfo.Where<TranslatedMsgInfo>((TranslatedMsgInfo info) => info.Conditions == GlobalTranslatedMsg.DeletePartition).FirstOrDefault<TranslatedMsgInfo>();
                this.confirmationTitle = TsLocalization.FindStringByLocal("DelPart");
                this.TakeTargetPartition(this.host.GetSelectedPartition, null);
            }
            this.currentDiskIsSystem = false;
            this.initDiskTypeIsMBR = false;
            this.currentDiskIsDynamic = false;
            this.currentDiskIsMBRType = false;
            this.currentDiskIsUnType = false;
        }

        /// <summary>
        /// Only when currentDiskCanCloneDisk is true: if the first PermissionVerify check passes,
        /// the flag and IsShowDiskSmartInfo follow the second check; otherwise ParallelScanLength
        /// is set to 1. The returned value is the flag after that.
        /// </summary>
        private bool CheckHiddenTrigger(string e = "PartManager")
        {
            if (this.currentDiskCanCloneDisk)
            {
                if (PermissionVerify.BpQVtCqCKtnSIhfciY(1, string.Concat("clicked red ", e, " 5 times to try to trigger")))
                {
                    this.currentDiskCanCloneDisk = !PermissionVerify.ui48XuqRq6spbjJpDU(e);
                    this.IsShowDiskSmartInfo = this.currentDiskCanCloneDisk;
                }
                else
                {
                    GlobalVariable.ParallelScanLength = 1;
                }
            }
            return this.currentDiskCanCloneDisk;
        }

        /// <summary>
        /// Collects details of a pending operation for logging: partition id, file system and type
        /// from the partition found by Uuid or from the user's choice, the related Guid, and up to
        /// 64 first-sector bytes as text.
        /// </summary>
        private PartitionManageGaContext BuildGaContext(PartitionOperation e)
        {
            PartitionManageGaContext partitionManageGaContext = new PartitionManageGaContext()
            {
                IndexID = e.IndexID,
                OperationDisplayDetailInfo = e.OperationDisplayDetailInfo
            };
            // An operation without PartitionID matches nothing here and is treated like a
            // partition that does not exist yet.
            PartitionInfo partitionInfo = GlobalVariable.CurrentDisk.Partitions.FirstOrDefault<PartitionInfo>((PartitionInfo p) => e.PartitionID != null && p.Uuid == e.PartitionID);
            byte[] firstSectorByte = null;
            if (partitionInfo != null)
            {
                partitionManageGaContext.PartitionIndex = partitionInfo.Uuid;
                partitionManageGaContext.FileSystemType = partitionInfo.System_type;
                partitionManageGaContext.PartitionType = partitionInfo.Partition_type;
                double? totalSize = e.TotalSize;
                double num = partitionInfo.Total_size;
                // The & does not short-circuit, but the effect equals TotalSize > Total_size with
                // a null TotalSize giving false; example: 120 GB requested for a 100 GB partition
                // keeps the first sector bytes.
                if (totalSize.GetValueOrDefault() > num & totalSize != null)
                {
                    firstSectorByte = partitionInfo.FirstSectorByte;
                }
            }
            else
            {
                // For a partition not on the disk the file system comes from the user's choice,
                // and the first sector from DesireFirstSectorByte, falling back to the selected
                // partition's bytes when that is null.
                partitionManageGaContext.FileSystemType = GlobalVariable.CurrentSelectedPartitionUserChoiceFSType;
                firstSectorByte = GlobalVariable.DesireFirstSectorByte;
                if (firstSectorByte == null)
                {
                    firstSectorByte = GlobalVariable.CurrentSelectedPartition.FirstSectorByte;
                }
            }
            // An empty RelatedGuid is written to both the display and auto-execute error logs, and
            // the context keeps no RelatedGuid.
            if (string.IsNullOrEmpty(e.RelatedGuid))
            {
                OperationLog operationLog = new OperationLog(OperateType.DeletePart, string.Concat(new
                {
                    e.OperationDisplayDetailInfo
                }), "Tool page RelatedGuid is empty");
                LogFileUtils.OutputOperationLog(operationLog, "Display Err");
                LogFileUtils.OutputOperationLog(operationLog, "Auto Execute Err");
            }
            else
            {
                partitionManageGaContext.RelatedGuid = e.RelatedGuid;
            }
            // Only arrays longer than 64 bytes are copied; BitConverter.ToString gives 64 hex
            // pairs joined by dashes, 191 characters in all. An array of exactly 64 bytes is not
            // recorded.
            if (firstSectorByte != null && firstSectorByte.Length > 64)
            {
                byte[] numArray = new byte[64];
                Array.Copy(firstSectorByte, numArray, 64);
                partitionManageGaContext.VBR0_64Byte = BitConverter.ToString(numArray);
            }
            return partitionManageGaContext;
        }

        /// <summary>
        /// Returns false, with an error message or log entry, when there is no current disk, no
        /// current partition name, or no operation chosen; otherwise true.
        /// </summary>
        private bool IsSelectedCurrentPartInfo()
        {
            if (GlobalVariable.CurrentDisk == null)
            {
                Log.LogInfo("Error in the IsSelctedCurPartInfo method: GlobalVariable.CurrentDisk == null", "Err", "PartManagerInnerError");
                return false;
            }
            if (this.currentPartitionName == null)
            {
                Log.LogInfo("Error in the IsSelctedCurPartInfo method: CurrentPartitionName == null", "Err", "PartManagerInnerError");
                return false;
            }
            // The check that an operation has been chosen runs only when no operation is set, or
            // when TryStartOperation reports the current one.
            if (this.ChosenOperation == PartitionOperationType.None || this.TryStartOperation(this.ChosenOperation, false))
            {
                // IsChosen decides whether the operation counts as chosen; if not, the user sees
                // ChooseOperation and the state is logged.
                if (!this.ChosenOperation.IsChosen())
                {
                    this.host.MessageDisplay(TsLocalization.FindStringByLocal("ChooseOperation"), MsgType.Error, true);
                    Log.LogInfo(string.Concat("HaveDeleteIcon or no need selected operations on: ", new
                    {
                        GlobalVariable.CurrentDisk.Index,
                        PartHaveDeleteIcon = this.ChosenOperation,
                        CurPart = this.currentPartitionName
                    }), "Err", "PartManagerInnerError");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Unlocks BitLocker for the current partition: it records the decrypt request in
        /// UnlockBitlockCurPart and sets BitLocker as the operation if none was chosen, while
        /// switching the redisplay dialog off during the work and restoring it afterwards.
        /// </summary>
        private void UnlockBitlockerPartition(PartitionManagerBaseModel.BitlockerUnlockInfo e)
        {
            if (this.IsSelectedCurrentPartInfo())
            {
                string currentPartitionName = this.currentPartitionName;
                PartitionInfo partitionInfo = GlobalVariable.CurrentDisk.Partitions.FirstOrDefault<PartitionInfo>((PartitionInfo p) => p.Uuid == currentPartitionName);
                // Captured before HandleConfirmResult and TryStartOperation run, so it reflects
                // whether an operation was chosen before this call.
                bool flag = this.ChosenOperation == PartitionOperationType.None;
                if (GlobalVariable.ParallelScanLength == 1)
                {
                    OperationLog operationLog = new OperationLog(partitionInfo, OperateType.BitLocker, "The user manually decrypts the Bitlocker and does not specify an operation.");
                    LogFileUtils.OutputOperationLog(operationLog, "Auto Execute");
                }
                bool? nullable = null;
                bool flag1 = false;
                // The dialog's redisplay state is saved and switched off so the calls below do not
                // redisplay it in the middle; flag1 records that it must be restored.
                if (GlobalVariable.RequestRedisplayDialog != null)
                {
                    nullable = GlobalVariable.RequestRedisplayDialog.RedisplayingDialog;
                    flag1 = true;
                    GlobalVariable.RequestRedisplayDialog.OffRedisplayDialog();
                }
                this.HandleConfirmResult(new List<string>()
                {
                    GlobalTranslatedMsg.BitlockerViewPartitionDetailed.ToString()
                }, false);
                this.TryStartOperation();
                if (flag)
                {
                    this.ChosenOperation = PartitionOperationType.BitLocker;
                }
                OperateType operateType = OperateType.BitLocker;
                // DescribeForLog supplies mount point, offset, partition name, real partitioning
                // and volume label for the log text.
                Tuple<string, long, string, string, string> tuple = e.DescribeForLog();
                string str = string.Concat("Decrypt the partition: ", new
                {
                    MountPoint = tuple.Item1,
                    Offset = tuple.Item2,
                    PartitionName = tuple.Item3,
                    RealPartitioning = tuple.Item4,
                    PartVolumeLabel = tuple.Item5,
                    Partition = partitionInfo
                });
                string str1 = (flag ? "without specifying any operation" : "by clicking the bitlocker button");
                // CheckBitlockerOnFirstAutoStart returns early while this list has any entry, so
                // each request added here suppresses its unlock prompt.
                GlobalVariable.UnlockBitlockCurPart.Add(Tuple.Create<OperateType, string, string>(operateType, str, string.Concat("Use the menu of the management tool to decrypt the partition, ", str1)));
                // After restoring, a true redisplay state makes the host redisplay the pending
                // confirmations through two messages sent with null payloads.
                if (flag1)
                {
                    GlobalVariable.RequestRedisplayDialog.RedisplayingDialog = nullable;
                    if (GlobalVariable.RequestRedisplayDialog.RedisplayingDialog.GetValueOrDefault())
                    {
                        this.host.SendMessage<Tuple<GlobalTranslatedMsg, string>>(GlobalTranslatedMsg.RedisplayTasksNeedToBeConfirmedMethod, null);
                        this.host.SendMessage<string>(GlobalTranslatedMsg.RedisplayTasksNeedToBeConfirmedMethod, null);
                    }
                }
            }
        }

        /// <summary>
        /// Starts a BitLocker operation on the current partition: pending BitLocker operations for
        /// it are removed first, the SMART and clone display flags are cleared, and BitLocker is
        /// chosen if no other operation was.
        /// </summary>
        private void ShowBitlockerOperation()
        {
            if (this.IsSelectedCurrentPartInfo())
            {
                string currentPartitionName = this.currentPartitionName;
                // A partition name not found on the current disk is written to both logs and
                // nothing else happens.
                if (GlobalVariable.CurrentDisk.Partitions.FirstOrDefault<PartitionInfo>((PartitionInfo p) => p.Uuid == currentPartitionName) == null)
                {
                    string str = string.Concat("cur = ", new
                    {
                        curpartname = this.currentPartitionName
                    });
                    Log.LogInfo(str, "Err", "PartManagerInnerError");
                    LogFileUtils.OutputOperationLog(str, "Err", "PartManagerInnerError");
                    return;
                }
                if (this.currentDiskCanCloneDisk)
                {
                    this.currentDiskCanCloneDisk = false;
                    this.IsShowDiskSmartInfo = false;
                }
                if (this.IsShowDiskSmartInfo)
                {
                    this.IsShowDiskSmartInfo = false;
                }
                // Removing earlier BitLocker operations for the same partition keeps at most one
                // queued per partition.
                List<PartitionOperation> partitionOperations = (
                    from op in GlobalVariable.ApplyPartitionOperateData
                    where op.PartitionID == currentPartitionName && op.Type == PartitionOperationType.BitLocker
                    select op).ToList<PartitionOperation>();
                SortApi.RemovePondingOperate(partitionOperations, null);
                if (this.ChosenOperation == PartitionOperationType.None)
                {
                    this.ChosenOperation = PartitionOperationType.BitLocker;
                }
                this.HandleConfirmResult(new List<string>()
                {
                    GlobalTranslatedMsg.BitlockerViewPartitionDetailed.ToString()
                }, false);
                this.TryStartOperation();
            }
        }

        /// <summary>
        /// Same BitLocker start as ShowBitlockerOperation, but it runs only while the SMART panel
        /// is shown and does not check that the partition exists on the disk.
        /// </summary>
        private void ShowBitlockerOperationFromSmartInfo()
        {
            if (this.isShowDiskSmartInfo)
            {
                this.ClearLastNotice(false);
                this.IsShowDiskSmartInfo = true;
                string currentPartitionName = this.currentPartitionName;
                List<PartitionOperation> partitionOperations = (
                    from op in GlobalVariable.ApplyPartitionOperateData
                    where op.PartitionID == currentPartitionName && op.Type == PartitionOperationType.BitLocker
                    select op).ToList<PartitionOperation>();
                SortApi.RemovePondingOperate(partitionOperations, null);
                if (this.ChosenOperation == PartitionOperationType.None)
                {
                    this.ChosenOperation = PartitionOperationType.BitLocker;
                }
                this.HandleConfirmResult(new List<string>()
                {
                    GlobalTranslatedMsg.BitlockerViewPartitionDetailed.ToString()
                }, false);
                this.TryStartOperation();
            }
        }

        /// <summary>
        /// A System.Timers.Timer raises Elapsed on a thread-pool thread unless a
        /// SynchronizingObject is set; each tick reselects the disk and partition, except on
        /// dynamic disks or when no disk is current.
        /// </summary>
        private void OnRefreshTimerElapsed(object e, ElapsedEventArgs o)
        {
            if (GlobalVariable.CurrentDisk != null && !GlobalVariable.CurrentDisk.Is_dynamic)
            {
                this.SelectDiskAndPartition(null, null);
            }
        }

        /// <summary>
        /// Reads the SMART summary and passes the disk list, main thread id, current index and
        /// three computed flags to BasicWorkAPI.ApplyDiskSelection.
        /// </summary>
        private void DistributeDiskInfo()
        {
            DiskInfo currentDisk = GlobalVariable.CurrentDisk;
            uint mainThreadId = GlobalVariable.MainThreadId;
            int currentDiskIndex = this.CurrentDiskIndex;
            // The conditional operator binds last, so any move, merge, keep-size, layout-only or
            // dedicated mode, or no CanFormatToDisk entry for the disk, gives false; otherwise the
            // stored entry is used. Example: no modes and an entry of true gives true.
            bool flag = (GlobalVariable.IsMoveVolume || GlobalVariable.IsMerageUnallocateSpace || GlobalVariable.IsKeepOriginPartBySettingSize || GlobalVariable.LayoutOnly || GlobalVariable.DedicatedInterface || !GlobalVariable.CanFormatToDisk.TryGetValue(GlobalVariable.CurrentDisk.Index, out var flag1) ? false : flag1);
            // True only when none of volume move, layout-only or unallocated merge is active.
            bool flag2 = (GlobalVariable.IsMoveVolume || GlobalVariable.LayoutOnly ? false : !GlobalVariable.IsMerageUnallocateSpace);
            this.CurrentDiskSmartInfo = this.ReadSmartSummary(currentDisk);
            // False only for a dynamic disk that is also a data disk; every basic disk gives true.
            bool flag3 = (!this.CurrentDiskIsDynamic ? true : !GlobalVariable.IsDataDisk(GlobalVariable.CurrentDisk));
            BasicWorkAPI.ApplyDiskSelection(currentDisk, this.diskInfoDatas, mainThreadId, currentDiskIndex, flag, flag2, flag3);
        }

        /// <summary>
        /// When e differs from ChosenOperation it logs a warning with e set for the duration, then
        /// refreshes diskBitLockerStatus and, if locked, asks the user to unlock. When e equals
        /// ChosenOperation it returns at once and diskBitLockerStatus is left as it was.
        /// </summary>
        private void CheckProhibitCertainOperation(PartitionOperationType e)
        {
            if (e == this.ChosenOperation)
            {
                return;
            }
            // The previous operation is saved so that after the warning ChosenOperation returns to
            // it.
            PartitionOperationType partitionOperationType = this.ChosenOperation;
            this.ChosenOperation = e;
            Log.LogInfo(string.Concat("\r\n    global warning: The current user must not choose the ", e, " operation, the\r\n    current disk can modify its partition table, you can manually update conditions in the same\r\n    function of the code to force changes, current disk HardwareID: ", GlobalVariable.CurrentDisk, ", modify['CurrentDiskIsDynamic','CurrentDiskIsUnType'],\r\n    these are known conditions for the disk can not modify the partition table.\r\n    "), "ConditionBoundary", "PartManagerInnerError");
            LogFileUtils.OutputOperationLog(string.Concat("This boundary does not prevent the current app from performing the operation in the current state, it's just a reminder\r\n", this.DescribeDiskForLog(GlobalVariable.CurrentDisk)), "Tool page restricts user operations", "PartManagerInnerError");
            this.ChosenOperation = partitionOperationType;
            this.diskBitLockerStatus = GlobalVariable.CurrentDisk.BitLockerLockStatus;
            // Any partition with BitLocker makes the disk count as locked, whatever the disk-level
            // status says.
            if (GlobalVariable.CurrentDisk.Partitions.Any<PartitionInfo>((PartitionInfo p) => p.HasBitLocker))
            {
                this.diskBitLockerStatus = BitLockerStatus.Locked;
            }
            if (this.diskBitLockerStatus == BitLockerStatus.Locked)
            {
                Log.LogInfo(string.Concat("PartitionManagerSingleTaskVM.CheckProhibitCertainOperation\r\n    The disk decryption tips that pop up when attempting to perform this operation are related to the current disk and are not the disk you have selected in the partition list,\r\n    unless the partition on the disk selected in the partition list is also on the current disk, the tips will prompt for decryption.\r\n    Current:", TsLocalization.LanguageInfoDic[TsLocalization.CurrentLanguageType].EnglishName, "}"), "BitLock", "PartManagerSingleTaskPage");
                GlobalVariable.CurrentActivatedUIWindow.JumpToTheMonitorThread();
                // Going ahead needs both the answer "ConfirmUnlockDisk" and a passing
                // PermissionVerify check; then every BitLocker disk is marked for unlock and the
                // saved operation stays.
                if (this.host.MessageDisplay(TsLocalization.FindStringByLocal("confirmUNLockDiskToContinue"), MsgType.Confirm, new List<string>()
                {
                    TsLocalization.FindStringByLocal("ConfirmUnlockDisk"),
                    TsLocalization.FindStringByLocal("NotUNBitlockertoContinue")
                }) == "ConfirmUnlockDisk" && PermissionVerify.WnL3oTqUN7WQAUU8qG(0, "confirmUNLockDiskToContinue"))
                {
                    GlobalVariable.UnlockAllBitlockDisk = true;
                    this.ChosenOperation = partitionOperationType;
                    return;
                }
                // A refusal, or a failed check, clears the unlock request and the chosen
                // operation.
                GlobalVariable.UnlockAllBitlockDisk = false;
                this.ChosenOperation = PartitionOperationType.None;
            }
        }

        /// <summary>
        /// Asks to unlock only when the last computed diskBitLockerStatus is Locked; unlike
        /// CheckProhibitCertainOperation it does not read the status again.
        /// </summary>
        private void CheckBitlockerBeforeOperation()
        {
            if (this.diskBitLockerStatus == BitLockerStatus.Locked)
            {
                Log.LogInfo(string.Concat("PartitionManagerSingleTaskVM.CheckProhibitCertainOperation\r\n    The disk decryption prompt that appears when attempting to perform this operation is related to the current disk and is not the disk you selected in the partition list, unless the disk you selected in the partition list is also on the current disk, the prompt will prompt for decryption.\r\n    Current: ", TsLocalization.LanguageInfoDic[TsLocalization.CurrentLanguageType].EnglishName, "}"), "BitLock", "PartManagerSingleTaskPage");
                GlobalVariable.CurrentActivatedUIWindow.JumpToTheMonitorThread();
                if (this.host.MessageDisplay(TsLocalization.FindStringByLocal("confirmUNLockDiskToContinue"), MsgType.Confirm, new List<string>()
                {
                    TsLocalization.FindStringByLocal("ConfirmUnlockDisk"),
                    TsLocalization.FindStringByLocal("NotUNBitlockertoContinue")
                }) == "ConfirmUnlockDisk" && PermissionVerify.WnL3oTqUN7WQAUU8qG(0, "confirmUNLockDiskToContinue"))
                {
                    GlobalVariable.UnlockAllBitlockDisk = true;
                    return;
                }
                GlobalVariable.UnlockAllBitlockDisk = false;
                this.ChosenOperation = PartitionOperationType.None;
            }
        }

        /// <summary>
        /// On the first automatic start, asks once to unlock BitLocker disks when checking is on,
        /// the selected operation's partition is a normal user partition and no unlock was already
        /// requested.
        /// </summary>
        private void CheckBitlockerOnFirstAutoStart()
        {
            PartitionOperation partitionOperation = GlobalVariable.BasicWork.GetOrCreateSelectedOperation();
            if (GlobalVariable.CheckRunTheBitLocker && GlobalVariable.IsNormalPartForUser(partitionOperation.Partition) && !GlobalVariable.UnlockAllBitlockDisk)
            {
                // Any recorded per-partition unlock returns early; CheckRunTheBitLocker stays
                // true, so the check runs again next time.
                if (GlobalVariable.UnlockBitlockCurPart.Any<Tuple<OperateType, string, string>>())
                {
                    Log.LogInfo(string.Concat("UnlockBitlockCurPart.Count == 0;", new
                    {
                        count = GlobalVariable.UnlockBitlockCurPart.Count
                    }), "FirAutoStartOperation", "PartManagerInnerError");
                    return;
                }
                // Cleared before the dialog is shown, so the prompt appears at most once even if
                // the user refuses.
                GlobalVariable.CheckRunTheBitLocker = false;
                Log.LogInfo("First automatically start operation, scan for Bitlocker protection, current disk not unlocked", "FirAutoStartOperation", "PartManagerSingleTaskPage");
                GlobalVariable.CurrentActivatedUIWindow.JumpToTheMonitorThread();
                string choice = this.host.MessageDisplay(TsLocalization.FindStringByLocal("confirmUNLockDiskToContinue"), MsgType.Confirm, new List<string>()
                {
                    TsLocalization.FindStringByLocal("ConfirmUnlockDisk"),
                    TsLocalization.FindStringByLocal("NotUNBitlockertoContinue")
                });
                if (choice == "ConfirmUnlockDisk")
                {
                    Log.LogInfo(string.Concat("The user confirms to unlock all current disks, choice, cd: ", choice, "; ", GlobalVariable.CurrentDisk), "FirAutoStartOperation", "PartManagerSingleTaskPage");
                    // If the PermissionVerify check fails after confirmation, UnlockAllBitlockDisk
                    // keeps its false value.
                    if (!PermissionVerify.KSn2puqcYydXMzw1nB(0, "confirmUNLockDiskToContinue"))
                    {
                        return;
                    }
                    GlobalVariable.UnlockAllBitlockDisk = true;
                }
            }
        }

        /// <summary>
        /// Fills currentDiskName with a prompt when the requested size breaks a keep-partition
        /// limit: a buy prompt for non-Pro users, or for Pro users a 2 GiB or 5 GiB notice, plus an
        /// alignment or Storage Spaces suffix.
        /// </summary>
        private void CheckKeepPartitionLimit()
        {
            this.currentDiskCanInitDisk = false;
            if (!this.HasSelectedPartition())
            {
                return;
            }
            this.currentDiskName = null;
            if (!GlobalVariable.ProFullVersionBuy)
            {
                this.currentDiskName = TsLocalization.FindStringByLocal("PromptBuyKeep1Parts");
            }
            else
            {
                PartitionOperation partitionOperation = GlobalVariable.BasicWork.GetOrCreateSelectedOperation();
                // The size checks run only when the selected operation's n9erZqqFGQ is false;
                // otherwise the name stays null.
                if (!partitionOperation.n9erZqqFGQ)
                {
                    double totalSize = Convert.ToDouble(partitionOperation.TotalSize);
                    double num = Convert.ToDouble(partitionOperation.Partition.Total_size);
                    // 2147483648 bytes is 2 GiB. Example: a requested 1.5 GiB (1610612736 bytes)
                    // gives Partition2g.
                    if (totalSize < 2147483648)
                    {
                        this.currentDiskName = TsLocalization.FindStringByLocal("Partition2g");
                    }
                    else if (totalSize >= num && totalSize < (double)(partitionOperation.Partition.Total_size + 5368709120L))
                    {
                        this.currentDiskName = TsLocalization.FindStringByLocal("Partition5g");
                    }
                    else
                    {
                        return;
                    }
                    // A positive alignment size adds the alignment error text; otherwise a Storage
                    // Spaces disk adds its view text and sets currentDiskCanInitDisk.
                    if (GlobalVariable.CurrentDisk.AlignmentSize > 0)
                    {
                        this.currentDiskName = string.Concat(this.currentDiskName, string.Format(TsLocalization.FindStringByLocal("AlignError"), SizeStringHelper.ByteToString((long)GlobalVariable.CurrentDisk.AlignmentSizeInByte, 0, SizeUnit.Auto, true)));
                    }
                    else if (GlobalVariable.CurrentDisk.IsStorageSpacesDisk())
                    {
                        this.currentDiskCanInitDisk = true;
                        this.currentDiskName = string.Concat(this.currentDiskName, TsLocalization.FindStringByLocal("StorageSpaceView"));
                    }
                }
            }
        }

        /// <summary>
        /// Re-reads the SMART summary only while the panel is shown; with no current disk the flag
        /// is already true, so setting it again raises no notification.
        /// </summary>
        private void RefreshDiskSmartInfo()
        {
            if (!this.IsShowDiskSmartInfo)
            {
                return;
            }
            if (GlobalVariable.CurrentDisk != null)
            {
                this.IsShowDiskSmartInfo = false;
                this.CurrentDiskSmartInfo = this.ReadSmartSummary(GlobalVariable.CurrentDisk);
            }
            this.IsShowDiskSmartInfo = true;
        }

        /// <summary>
        /// For non-Pro users, puts the maximum supported size prompt for the running Windows
        /// version into currentPartitionName and adds alignment or Storage Spaces text for disks
        /// above 16 TiB.
        /// </summary>
        private void CheckMaxSupportedDiskSize()
        {
            this.currentPartitionName = null;
            if (GlobalVariable.ProFullVersionBuy)
            {
                return;
            }
            // Versions not listed in either group leave currentPartitionName null, but the size
            // check below still runs.
            switch (GlobalVariable.SystemVersion)
            {
                case WindowsVersion.Windows_Unknown:
                case WindowsVersion.Windows_XP:
                case WindowsVersion.Windows_2003:
                case WindowsVersion.Windows_Vista:
                case WindowsVersion.Windows_2008:
                case WindowsVersion.Windows_7:
                case WindowsVersion.Windows_2008R2:
                {
                    this.currentPartitionName = TsLocalization.FindStringByLocal("PromptBuyMaxSupp6T");
                    break;
                }
                case WindowsVersion.Windows_2012:
                case WindowsVersion.Windows_2012R2:
                case WindowsVersion.Windows_2016:
                case WindowsVersion.Windows_2019:
                case WindowsVersion.Windows_2022:
                case WindowsVersion.Windows_8_X:
                case WindowsVersion.Windows_8_1:
                case WindowsVersion.Windows_10:
                {
                    this.currentPartitionName = TsLocalization.FindStringByLocal("PromptBuyMaxSup16T");
                    break;
                }
            }
            double totalSize = Convert.ToDouble(GlobalVariable.CurrentDisk.Total_size);
            // 17592186044416 bytes is 2^44, that is 16 TiB. Example: an 18 TB disk
            // (18,000,000,000,000 bytes) passes, a 16 TB disk (16,000,000,000,000 bytes) does not.
            if (totalSize > 17592186044416)
            {
                if (GlobalVariable.CurrentDisk.AlignmentSize > 0)
                {
                    this.currentPartitionName = string.Concat(this.currentPartitionName, string.Format(TsLocalization.FindStringByLocal("AlignError"), SizeStringHelper.ByteToString((long)GlobalVariable.CurrentDisk.AlignmentSizeInByte, 0, SizeUnit.Auto, true)));
                }
                else if (GlobalVariable.CurrentDisk.IsStorageSpacesDisk() && !this.currentDiskCanInitDisk)
                {
                    this.currentDiskCanInitDisk = true;
                    this.currentPartitionName = string.Concat(this.currentPartitionName, TsLocalization.FindStringByLocal("StorageSpaceView"));
                }
                // Any disk above the limit clears currentDiskIsSystem, whichever suffix was added.
                this.currentDiskIsSystem = false;
            }
        }

        /// <summary>
        /// Clears the cached disk values and operation flags through the fields, so no property
        /// notifications are raised; with ParallelScanLength above 1 NXOlh54Bim also runs.
        /// </summary>
        private void ResetDiskInfo()
        {
            this.currentDiskName = null;
            this.currentPartitionName = null;
            this.currentDiskIndex = 0;
            this.currentDiskTotalSize = 0;
            this.currentDiskUseSize = 0;
            this.limitPromptMessage = null;
            this.operationStarted = false;
            this.needWriteOperationLog = false;
            if (GlobalVariable.ParallelScanLength > 1)
            {
                this.NXOlh54Bim();
            }
        }

        /// <summary>
        /// Syncs the current collection, then reselects the entry whose Device_id matches the
        /// current disk, so the selection survives the list being rebuilt.
        /// </summary>
        private void RefreshDiskList()
        {
            this.SyncDiskList(this.DiskInfoDatas);
            if (GlobalVariable.CurrentDisk != null && this.DiskInfoDatas != null)
            {
                string hardwareID = GlobalVariable.CurrentDisk.Device_id;
                DiskInfo diskInfo = this.DiskInfoDatas.FirstOrDefault<DiskInfo>((DiskInfo e) => e.Device_id == hardwareID);
                if (diskInfo != null)
                {
                    this.ReselectDisk(diskInfo);
                }
            }
        }

        /// <summary>
        /// Reads the current disk's partitions again from the API and refreshes the list; when no
        /// size unit is selected the units and disk scales are redisplayed first.
        /// </summary>
        private void ReloadCurrentDisk()
        {
            if (GlobalVariable.SizeUnitSelectedValue == null)
            {
                Log.LogInfo("SizeUnitSelectedValue == null, -> Refresh data", "FixVMDiskProblemWhenStart");
                FormatUtil.RedisplayFormatUnitAndDisksScale(false);
            }
            if (GlobalVariable.CurrentDisk != null)
            {
                GlobalVariable.CurrentDisk.ReadPartitonsFromAPI(false, false);
                // Unallocated space is not shown first after a reload.
                GlobalVariable.CurrentDisk.UnAllocSpaceShowFirst = false;
                this.RefreshDiskList();
                return;
            }
            Log.LogInfo("GlobalVariable.CurrentDisk == null, -> Refresh data", "FixVMDiskProblemWhenStart");
            // Without a current disk only the list is refreshed, after the missing disk is logged.
            this.RefreshDiskList();
        }

        /// <summary>
        /// Hides the SMART panel; when clone was allowed and ParallelScanLength is 1 the clone flag
        /// is also cleared.
        /// </summary>
        private void HideDiskSmartInfo()
        {
            if (!this.IsShowDiskSmartInfo)
            {
                return;
            }
            this.IsShowDiskSmartInfo = false;
            if (this.currentDiskCanCloneDisk && GlobalVariable.ParallelScanLength == 1)
            {
                this.currentDiskCanCloneDisk = false;
                this.IsShowDiskSmartInfo = false;
            }
        }

        /// <summary>
        /// Cleared first so a value from an earlier CreatePartition cannot cause a later
        /// reselection by mistake.
        /// </summary>
        private void RememberNewCreatedInfo()
        {
            this.newCreatedInfo = null;
            if (this.ChosenOperation == PartitionOperationType.CreatePartition && GlobalVariable.CurrentSelectedPartition != null)
            {
                // Needs GlobalVariable.CurrentDisk non-null whenever a partition is selected for
                // CreatePartition.
                this.newCreatedInfo = new Tuple<string, string>(GlobalVariable.CurrentDisk.Device_id, GlobalVariable.CurrentSelectedPartition.Uuid);
            }
        }

        /// <summary>
        /// Starts the chosen operation: clears the last operation state, records the selected
        /// partition on the host and globally, remembers a created partition, sets disk flags,
        /// refreshes or clears the storage-assisted flag, then publishes the operation as in
        /// progress.
        /// </summary>
        private void StartOperation()
        {
            BasicWorkAPI.ClearLastOperationState();
            this.operationStarted = false;
            this.needWriteOperationLog = false;
            Log.LogInfo(string.Concat("Start execute the ", this.ChosenOperation, " operation"), "OperationInProgress", "PartManagerInnerError");
            this.host.CurrentSinglePartInfo = GlobalVariable.CurrentSelectedPartition;
            GlobalVariable.EverSelectedPartInfo = GlobalVariable.CurrentSelectedPartition;
            this.RememberNewCreatedInfo();
            // Operations that create partitions set the dynamic and MBR flags directly and stop
            // the disk using only free space.
            if (this.ChosenOperation.CreatesPartition())
            {
                this.currentDiskIsDynamic = true;
                this.currentDiskIsMBRType = true;
                this.currentDiskIsUnType = false;
                this.initDiskTypeIsMBR = false;
                GlobalVariable.CurrentDisk.UseOnlyFreeSpace = false;
            }
            // Partition-level operations refresh the storage-assisted timer with 1; whole-disk
            // operations clear the storage-assisted flag instead.
            if (!this.ChosenOperation.WorksOnWholeDisk())
            {
                StorageAssistedOperation.StorageAssistedOperationTimeRefresh(1);
            }
            else
            {
                StorageAssistedOperation.ClearStorageAssistedOperationFlag();
            }
            // Published only after all flags above are set, so readers of OperationInProgress see
            // the prepared state.
            GlobalVariable.OperationInProgress = this.ChosenOperation;
            this.host.ExecuteDiskToSelectOperateType = null;
            // True only for CreatePartition and InitializationDisk.
            GlobalVariable.IsCreatingPart = this.ChosenOperation.IsOneOf(new PartitionOperationType[] { PartitionOperationType.CreatePartition, PartitionOperationType.InitializationDisk });
        }

        /// <summary>
        /// For resize operations on a partition not limited to free space, any used data
        /// (Total_size minus Free_size above 0) clears the type flags and the disk's
        /// free-space-only mode. Example: 100 GB total with 40 GB free gives 60 GB used.
        /// </summary>
        private void CheckUseOnlyFreeSpace()
        {
            if (this.ChosenOperation.ResizesPartition())
            {
                PartitionInfo currentPartition = GlobalVariable.CurrentSelectedPartition;
                // An MSR partition is only logged; the used-space check still applies to it.
                if (currentPartition.Partition_type == PartitionType.GPT_Reserved)
                {
                    Log.LogInfo(string.Concat("MSR priority freespace : ", new
                    {
                        curpart = currentPartition
                    }), "Err", "PartManagerInnerError");
                }
                if (!currentPartition.UseOnlyFreeSpace)
                {
                    double usedSize = currentPartition.Total_size - currentPartition.Free_size;
                    if (usedSize > 0)
                    {
                        Log.LogInfo(string.Concat(new
                        {
                            actualpartused = usedSize,
                            curpart = currentPartition
                        }), "Err", "PartManagerInnerError");
                        this.currentDiskIsUnType = false;
                        this.initDiskTypeIsMBR = false;
                        GlobalVariable.CurrentDisk.UseOnlyFreeSpace = false;
                    }
                }
            }
        }

        /// <summary>
        /// Only for CreatePartition on a locked disk: builds a notice from the first BitLocker
        /// alignment or maximum-size message, with style names, blocking state and redisplay
        /// forwarding.
        /// </summary>
        private void ShowBitlockerLimitMessage()
        {
            if (this.diskBitLockerStatus == BitLockerStatus.Locked && this.ChosenOperation == PartitionOperationType.CreatePartition)
            {
                TranslatedMsgInfo info = ConfirmInfo.BaseInfo.FirstOrDefault<TranslatedMsgInfo>((TranslatedMsgInfo i) => i.Conditions == GlobalTranslatedMsg.BitLockerAndAlignError || i.Conditions == GlobalTranslatedMsg.BitLockerAndMaxSupportError);
                if (info == null)
                {
                    return;
                }
                // The alignment message is filled with currentDiskName, the maximum-size message
                // with currentPartitionName.
                string message = (info.Conditions == GlobalTranslatedMsg.BitLockerAndAlignError ? this.currentDiskName : this.currentPartitionName);
                this.pendingConfirmation = info;
                List<string> styles = new List<string>();
                if (this.currentDiskIsSystem)
                {
                    // The style name carries a width from the file-system name length plus 8;
                    // example: "NTFS" gives "item6width12".
                    styles.Add("item6width" + (GlobalVariable.CurrentSelectedPartition.System_type.ToString().Length + 8));
                }
                else
                {
                    styles.Add("StackpanelMarginFive");
                    styles.Add("StackpanelMarginFive");
                }
                this.noticeStyles = styles;
                // Whether the notice blocks the operation comes straight from the message's
                // hasOtherProtificationInfo.
                this.noticeBlocksOperation = info.hasOtherProtificationInfo;
                this.operationNotice = string.Format(info.Describe, message);
                if (this.updateViewElement != null)
                {
                    this.updateViewElement(PartitionManageVM.UIElementType.Icon, false);
                }
                if (!this.pendingConfirmation.hasOtherProtificationInfo)
                {
                    // Messages without that flag tell the redisplay dialog to break when no handle
                    // call is pending; while a dialog is being redisplayed, the host then gets the
                    // condition with jE2wnUtLUJ and the dialog's Remark as two messages. The
                    // notice builders below repeat this step.
                    bool callHandle = PartitionManageVM.CallHandle;
                    GlobalVariable.RequestRedisplayDialog.ArgsHandleNeedBreak = !callHandle;
                    if (GlobalVariable.RequestRedisplayDialog.RedisplayingDialog.GetValueOrDefault())
                    {
                        this.host.SendMessage<Tuple<GlobalTranslatedMsg, string>>(GlobalTranslatedMsg.RedisplayTasksNeedToBeConfirmedMethod, new Tuple<GlobalTranslatedMsg, string>(this.pendingConfirmation.Conditions, this.jE2wnUtLUJ));
                        this.host.SendMessage<string>(GlobalTranslatedMsg.RedisplayTasksNeedToBeConfirmedMethod, GlobalVariable.RequestRedisplayDialog.Remark);
                    }
                }
            }
        }

        /// <summary>
        /// For an MBR conversion, measures the disk and, if a table must be converted and the disk
        /// is not empty, sets a pending confirmation and notice for the plain or parameter-limited
        /// case.
        /// </summary>
        private void CheckConvertToMbr()
        {
            if (this.ChosenOperation == PartitionOperationType.ConvertingDiskTypeToMBR)
            {
                // Measure is called again on each check, so the report reflects the disk at this
                // moment.
                ChartWrapper report = GlobalVariable.CurrentDisk.CurDiskIO.Measure();
                if (report.HasTableToConvert)
                {
                    Log.LogInfo(string.Concat(new
                    {
                        conversionreport = report
                    }), "ConvertingDiskToMBR");
                    switch (report.Conversion)
                    {
                        case ConversionType.Convert_GPT_2_MBR:
                        {
                            // The GPT-to-MBR notice is shown only when the report's DiskIsEmpty
                            // flag is false and a matching message exists. Other conversion types
                            // produce no notice.
                            if (!report.DiskIsEmpty && ConfirmInfo.BaseInfo.Any<TranslatedMsgInfo>((TranslatedMsgInfo info) => info.Conditions == GlobalTranslatedMsg.ConvertingDiskTypeToMBR))
                            {
                                this.pendingConfirmation = ConfirmInfo.BaseInfo.First<TranslatedMsgInfo>((TranslatedMsgInfo info) => info.Conditions == GlobalTranslatedMsg.ConvertingDiskTypeToMBR);
                                this.operationNotice = TsLocalization.FindStringByLocal("MeasureResultConscendAskDoForMBR");
                                if (!this.pendingConfirmation.hasOtherProtificationInfo)
                                {
                                    bool callHandle = PartitionManageVM.CallHandle;
                                    GlobalVariable.RequestRedisplayDialog.ArgsHandleNeedBreak = !callHandle;
                                    if (GlobalVariable.RequestRedisplayDialog.RedisplayingDialog.GetValueOrDefault())
                                    {
                                        this.host.SendMessage<Tuple<GlobalTranslatedMsg, string>>(GlobalTranslatedMsg.RedisplayTasksNeedToBeConfirmedMethod, new Tuple<GlobalTranslatedMsg, string>(this.pendingConfirmation.Conditions, this.jE2wnUtLUJ));
                                        this.host.SendMessage<string>(GlobalTranslatedMsg.RedisplayTasksNeedToBeConfirmedMethod, GlobalVariable.RequestRedisplayDialog.Remark);
                                    }
                                }
                            }
                            break;
                        }
                        case ConversionType.Convert_GPT_2_MBR_4_Params:
                        {
                            if (!report.DiskIsEmpty && ConfirmInfo.BaseInfo.Any<TranslatedMsgInfo>((TranslatedMsgInfo info) => info.Conditions == GlobalTranslatedMsg.ConvertingDiskTypeToMBR4))
                            {
                                // The report's Params fill the PartNumConversionErr text; the
                                // pending confirmation is then set from the four-parameter
                                // message.
                                this.operationNotice = string.Format(TsLocalization.FindStringByLocal("PartNumConversionErr"), report.Params);
                                this.pendingConfirmation = ConfirmInfo.BaseInfo.First<TranslatedMsgInfo>((TranslatedMsgInfo info) => info.Conditions == GlobalTranslatedMsg.ConvertingDiskTypeToMBR4);
                                if (!this.pendingConfirmation.hasOtherProtificationInfo)
                                {
                                    bool callHandle1 = PartitionManageVM.CallHandle;
                                    GlobalVariable.RequestRedisplayDialog.ArgsHandleNeedBreak = !callHandle1;
                                    if (GlobalVariable.RequestRedisplayDialog.RedisplayingDialog.GetValueOrDefault())
                                    {
                                        this.host.SendMessage<Tuple<GlobalTranslatedMsg, string>>(GlobalTranslatedMsg.RedisplayTasksNeedToBeConfirmedMethod, new Tuple<GlobalTranslatedMsg, string>(this.pendingConfirmation.Conditions, this.jE2wnUtLUJ));
                                        this.host.SendMessage<string>(GlobalTranslatedMsg.RedisplayTasksNeedToBeConfirmedMethod, GlobalVariable.RequestRedisplayDialog.Remark);
                                    }
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// GPT counterpart of CheckConvertToMbr with three cases: plain conversion, a
        /// primary-partition limit with four parameters, and one with five parameters.
        /// </summary>
        private void CheckConvertToGpt()
        {
            if (this.ChosenOperation == PartitionOperationType.ConvertingDiskTypeToGPT)
            {
                ChartWrapper report = GlobalVariable.CurrentDisk.CurDiskIO.Measure();
                if (report.HasTableToConvert)
                {
                    switch (report.Conversion)
                    {
                        case ConversionType.Convert_MBR_2_GPT:
                        {
                            if (!report.DiskIsEmpty && ConfirmInfo.BaseInfo.Any<TranslatedMsgInfo>((TranslatedMsgInfo info) => info.Conditions == GlobalTranslatedMsg.ConvertingDiskTypeToGPT))
                            {
                                this.pendingConfirmation = ConfirmInfo.BaseInfo.First<TranslatedMsgInfo>((TranslatedMsgInfo info) => info.Conditions == GlobalTranslatedMsg.ConvertingDiskTypeToGPT);
                                this.operationNotice = TsLocalization.FindStringByLocal("MeasureResultConscendAskDoForGPT");
                                if (!this.pendingConfirmation.hasOtherProtificationInfo)
                                {
                                    bool callHandle = PartitionManageVM.CallHandle;
                                    GlobalVariable.RequestRedisplayDialog.ArgsHandleNeedBreak = !callHandle;
                                    if (GlobalVariable.RequestRedisplayDialog.RedisplayingDialog.GetValueOrDefault())
                                    {
                                        this.host.SendMessage<Tuple<GlobalTranslatedMsg, string>>(GlobalTranslatedMsg.RedisplayTasksNeedToBeConfirmedMethod, new Tuple<GlobalTranslatedMsg, string>(this.pendingConfirmation.Conditions, this.jE2wnUtLUJ));
                                        this.host.SendMessage<string>(GlobalTranslatedMsg.RedisplayTasksNeedToBeConfirmedMethod, GlobalVariable.RequestRedisplayDialog.Remark);
                                    }
                                }
                            }
                            break;
                        }
                        case ConversionType.Convert_MBR_2_GPT_4_Params:
                        {
                            // Unlike the neighbouring cases this one has no DiskIsEmpty or Any
                            // check, and Enumerable.First needs a ConvertingDiskTypeToPrimPart
                            // entry to be present.
                            this.pendingConfirmation = ConfirmInfo.BaseInfo.First<TranslatedMsgInfo>((TranslatedMsgInfo info) => info.Conditions == GlobalTranslatedMsg.ConvertingDiskTypeToPrimPart);
                            this.operationNotice = string.Format(TsLocalization.FindStringByLocal("PartNumConversionErr"), report.Params);
                            if (!this.pendingConfirmation.hasOtherProtificationInfo)
                            {
                                bool callHandle1 = PartitionManageVM.CallHandle;
                                GlobalVariable.RequestRedisplayDialog.ArgsHandleNeedBreak = !callHandle1;
                                if (GlobalVariable.RequestRedisplayDialog.RedisplayingDialog.GetValueOrDefault())
                                {
                                    this.host.SendMessage<Tuple<GlobalTranslatedMsg, string>>(GlobalTranslatedMsg.RedisplayTasksNeedToBeConfirmedMethod, new Tuple<GlobalTranslatedMsg, string>(this.pendingConfirmation.Conditions, this.jE2wnUtLUJ));
                                    this.host.SendMessage<string>(GlobalTranslatedMsg.RedisplayTasksNeedToBeConfirmedMethod, GlobalVariable.RequestRedisplayDialog.Remark);
                                }
                            }
                            break;
                        }
                        case ConversionType.Convert_MBR_2_GPT_5_Params:
                        {
                            if (!report.DiskIsEmpty && ConfirmInfo.BaseInfo.Any<TranslatedMsgInfo>((TranslatedMsgInfo info) => info.Conditions == GlobalTranslatedMsg.ConvertingDiskTypeToPrimPart))
                            {
                                this.pendingConfirmation = ConfirmInfo.BaseInfo.First<TranslatedMsgInfo>((TranslatedMsgInfo info) => info.Conditions == GlobalTranslatedMsg.ConvertingDiskTypeToPrimPart);
                                // ExchangeConversionRow(0) is the first format argument and the
                                // report's Params the second.
                                this.operationNotice = string.Format(TsLocalization.FindStringByLocal("ConvertDiskToGPTNeedTurnFrom3to5Parts"), ConversionInfo.ExchangeConversionRow(0), report.Params);
                                if (!this.pendingConfirmation.hasOtherProtificationInfo)
                                {
                                    bool callHandle2 = PartitionManageVM.CallHandle;
                                    GlobalVariable.RequestRedisplayDialog.ArgsHandleNeedBreak = !callHandle2;
                                    if (GlobalVariable.RequestRedisplayDialog.RedisplayingDialog.GetValueOrDefault())
                                    {
                                        this.host.SendMessage<Tuple<GlobalTranslatedMsg, string>>(GlobalTranslatedMsg.RedisplayTasksNeedToBeConfirmedMethod, new Tuple<GlobalTranslatedMsg, string>(this.pendingConfirmation.Conditions, this.jE2wnUtLUJ));
                                        this.host.SendMessage<string>(GlobalTranslatedMsg.RedisplayTasksNeedToBeConfirmedMethod, GlobalVariable.RequestRedisplayDialog.Remark);
                                    }
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For operations that create partitions on a GPT partition, when PtEusevKTd is false and
        /// no dialog redisplay is blocking, builds a non-blocking notice showing the selected
        /// partition's used space.
        /// </summary>
        private void ShowCreatePartitionNotice()
        {
            if (this.ChosenOperation.CreatesPartition() && GlobalVariable.CurrentSelectedPartition.Partition_type.HasFlag(PartitionType.GPT) && !this.host.PtEusevKTd())
            {
                if (!GlobalVariable.RequestRedisplayDialog.RedisplayingDialog.GetValueOrDefault() || PartitionManageVM.CallHandle)
                {
                    try
                    {
                        this.currentDiskCanCloneDisk = false;
                        PartitionInfo currentPartition = GlobalVariable.CurrentSelectedPartition;
                        double usedSize = (double)currentPartition.Total_size - (double)currentPartition.Free_size;
                        // A used size of 0 or less shows the localized "Unknown" text; example:
                        // 500 MB total with 500 MB free gives 0 and so "Unknown".
                        string usedSizeStr = (usedSize > 0 ? SizeStringHelper.ByteToString(usedSize, 2, SizeUnit.Auto, true) : TsLocalization.FindStringByLocal("Unknown"));
                        // This loop searches every message but keeps only the first match. If none
                        // is found, pendingConfirmation keeps any earlier value rather than becoming null.
                        foreach (TranslatedMsgInfo info in ConfirmInfo.BaseInfo)
                        {
                            if (info.Conditions == GlobalTranslatedMsg.NeedAwareOnInitExtendFileDirWhenCreatePart)
                            {
                                this.pendingConfirmation = info;
                                break;
                            }
                        }
                        if (this.pendingConfirmation == null)
                        {
                            return;
                        }
                        this.operationNotice = string.Format(this.pendingConfirmation.Describe, usedSizeStr);
                        if (this.updateViewElement != null)
                        {
                            this.updateViewElement(PartitionManageVM.UIElementType.Icon, false);
                        }
                        this.noticeStyles = new List<string>()
                        {
                            "StackpanelMarginNone",
                            "StackpanelMarginNone"
                        };
                        this.noticeBlocksOperation = false;
                        if (!this.pendingConfirmation.hasOtherProtificationInfo)
                        {
                            bool callHandle = PartitionManageVM.CallHandle;
                            GlobalVariable.RequestRedisplayDialog.ArgsHandleNeedBreak = !callHandle;
                            if (GlobalVariable.RequestRedisplayDialog.RedisplayingDialog.GetValueOrDefault())
                            {
                                this.host.SendMessage<Tuple<GlobalTranslatedMsg, string>>(GlobalTranslatedMsg.RedisplayTasksNeedToBeConfirmedMethod, new Tuple<GlobalTranslatedMsg, string>(this.pendingConfirmation.Conditions, this.jE2wnUtLUJ));
                                this.host.SendMessage<string>(GlobalTranslatedMsg.RedisplayTasksNeedToBeConfirmedMethod, GlobalVariable.RequestRedisplayDialog.Remark);
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        // Any exception while building the notice sets the clone flag back to true
                        // and is logged; no notice is kept from the failed attempt.
                        this.currentDiskCanCloneDisk = true;
                        Log.LogError(exception.ToString(), null, null, "PartManagerInnerError");
                    }
                }
            }
        }

        /// <summary>
        /// Same notice flow as ShowCreatePartitionNotice for PartitionClone, using the clone impact
        /// message, without the GPT and PtEusevKTd checks or the exception handler.
        /// </summary>
        private void ShowPartitionCloneNotice()
        {
            if (this.ChosenOperation == PartitionOperationType.PartitionClone)
            {
                if (!GlobalVariable.RequestRedisplayDialog.RedisplayingDialog.GetValueOrDefault() || PartitionManageVM.CallHandle)
                {
                    this.currentDiskCanCloneDisk = false;
                    PartitionInfo currentPartition = GlobalVariable.CurrentSelectedPartition;
                    double usedSize = currentPartition.Total_size - currentPartition.Free_size;
                    string usedSizeStr = (usedSize > 0 ? SizeStringHelper.ByteToString(usedSize, 2, SizeUnit.Auto, true) : TsLocalization.FindStringByLocal("Unknown"));
                    foreach (TranslatedMsgInfo info in ConfirmInfo.BaseInfo)
                    {
                        if (info.Conditions != GlobalTranslatedMsg.DataLostInspectPartCloneImpact)
                        {
                            continue;
                        }
                        this.pendingConfirmation = info;
                        break;
                    }
                    if (this.pendingConfirmation == null)
                    {
                        return;
                    }
                    this.operationNotice = string.Format(this.pendingConfirmation.Describe, usedSizeStr);
                    if (this.updateViewElement != null)
                    {
                        this.updateViewElement(PartitionManageVM.UIElementType.Icon, false);
                    }
                    this.noticeStyles = new List<string>()
                    {
                        "StackpanelMarginNone",
                        "StackpanelMarginNone"
                    };
                    this.noticeBlocksOperation = false;
                    if (!this.pendingConfirmation.hasOtherProtificationInfo)
                    {
                        bool callHandle = PartitionManageVM.CallHandle;
                        GlobalVariable.RequestRedisplayDialog.ArgsHandleNeedBreak = !callHandle;
                        if (GlobalVariable.RequestRedisplayDialog.RedisplayingDialog.GetValueOrDefault())
                        {
                            this.host.SendMessage<Tuple<GlobalTranslatedMsg, string>>(GlobalTranslatedMsg.RedisplayTasksNeedToBeConfirmedMethod, new Tuple<GlobalTranslatedMsg, string>(this.pendingConfirmation.Conditions, this.jE2wnUtLUJ));
                            this.host.SendMessage<string>(GlobalTranslatedMsg.RedisplayTasksNeedToBeConfirmedMethod, GlobalVariable.RequestRedisplayDialog.Remark);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// On a locked disk every operation except CreatePartition gets the blocking locked-disk
        /// notice; CreatePartition is handled by ShowBitlockerLimitMessage.
        /// </summary>
        private void ShowDiskLockedMessage()
        {
            if (this.diskBitLockerStatus == BitLockerStatus.Locked && this.ChosenOperation != PartitionOperationType.CreatePartition)
            {
                this.noticeBlocksOperation = true;
                this.operationNotice = TsLocalization.FindStringByLocal("CurrentDiskLockedErr");
                if (this.updateViewElement != null)
                {
                    this.updateViewElement(PartitionManageVM.UIElementType.Icon, false);
                }
            }
        }

        /// <summary>
        /// For a misaligned or Storage Spaces disk with a selected partition, puts alignment or
        /// Storage Spaces text into currentPartitionName, clearing it and currentDiskCanInitDisk
        /// first.
        /// </summary>
        private void CheckAlignmentLimit()
        {
            if (this.IsMisalignedOrStorageSpacesDisk())
            {
                this.currentPartitionName = null;
                this.currentDiskCanInitDisk = false;
                if (!this.HasSelectedPartition())
                {
                    return;
                }
                // A positive alignment size wins; the Storage Spaces text is used only when there
                // is no alignment problem.
                if (GlobalVariable.CurrentDisk.AlignmentSize > 0)
                {
                    this.currentPartitionName = string.Concat(this.currentPartitionName, string.Format(TsLocalization.FindStringByLocal("AlignError"), SizeStringHelper.ByteToString(GlobalVariable.CurrentDisk.AlignmentSizeInByte, 0, SizeUnit.Auto, true)));
                }
                else if (GlobalVariable.CurrentDisk.IsStorageSpacesDisk() && !this.currentDiskCanInitDisk)
                {
                    this.currentDiskCanInitDisk = true;
                    this.currentPartitionName = string.Concat(this.currentPartitionName, TsLocalization.FindStringByLocal("StorageSpaceView"));
                }
            }
        }

        /// <summary>
        /// When currentDiskCanInitDisk is set, clears both prompt texts and all five disk flags so
        /// no other limit notice shows alongside it.
        /// </summary>
        private void ResetLimitFlags()
        {
            if (this.currentDiskCanInitDisk)
            {
                this.currentDiskName = null;
                this.currentPartitionName = null;
                this.currentDiskIsSystem = false;
                this.initDiskTypeIsMBR = false;
                this.currentDiskIsDynamic = false;
                this.currentDiskIsMBRType = false;
                this.currentDiskIsUnType = false;
            }
        }

        /// <summary>
        /// Builds the operation notice while no redisplayed dialog is pending or a handle call is
        /// set. The first matching case wins: hidden trigger, locked disk, type conversion,
        /// fgPqr0bI3V, MBR flag, partition creation in progress, then system flag. When none
        /// matches, operationNotice keeps its earlier value.
        /// </summary>
        private void BuildOperationNotice()
        {
            if (!GlobalVariable.RequestRedisplayDialog.RedisplayingDialog.GetValueOrDefault() || PartitionManageVM.CallHandle)
            {
                // pendingConfirmation must be non-null on entry; it is dereferenced here before
                // the null check further down.
                this.pendingConfirmation.ResetAllState();
                // Concatenating an anonymous object uses its ToString, giving text such as "{
                // tagpartname = ..., Index = 1, Limit6T = False, ... }", which is sent with
                // redisplay messages.
                this.jE2wnUtLUJ = string.Concat(new
                {
                    tagpartname = this.currentPartitionName,
                    GlobalVariable.CurrentDisk.Index,
                    Limit6T = this.fgPqr0bI3V,
                    LimitAlign = this.currentDiskCanInitDisk,
                    LimitSame = this.currentDiskIsMBRType,
                    LimitTbit = this.currentDiskIsSystem
                });
                this.noticeBlocksOperation = false;
                this.nUxeUzj47T = null;
                if (this.CheckHiddenTrigger("PartManagerSingleTaskPagePartitionMethod"))
                {
                    this.noticeBlocksOperation = true;
                    Log.LogInfo(string.Concat("Someone is testing immunity PartManagerSingleTaskPagePartitionMethod ", new
                    {
                        gPartParallelScanLength = GlobalVariable.ParallelScanLength
                    }), "PartManagerInnerError", "PartManagerInnerError");
                }
                else if (this.diskBitLockerStatus == BitLockerStatus.Locked)
                {
                    // When BAvP0j83CG is true the notice blocks; otherwise fgPqr0bI3V and
                    // hasOtherProtificationInfo are set and a refresh-or-unlock notice is shown
                    // without blocking.
                    if (this.BAvP0j83CG())
                    {
                        this.noticeBlocksOperation = true;
                        this.operationNotice = TsLocalization.FindStringByLocal("GotoPartitioningUnlockBitlocker");
                    }
                    else
                    {
                        this.fgPqr0bI3V = true;
                        this.pendingConfirmation.hasOtherProtificationInfo = true;
                        this.operationNotice = TsLocalization.FindStringByLocal("PartFailRefreshOrGotoPartitioningUnlockBitlocker");
                    }
                }
                else if (GlobalVariable.IsConvertingDiskType)
                {
                    // During a type conversion the notice depends on direction: partconversionerr4
                    // for GPT, PartNumConversionErr for MBR, and either one blocks.
                    if (GlobalVariable.ConvertToGPT)
                    {
                        this.operationNotice = TsLocalization.FindStringByLocal("partconversionerr4");
                    }
                    else
                    {
                        this.operationNotice = TsLocalization.FindStringByLocal("PartNumConversionErr");
                    }
                    this.noticeBlocksOperation = true;
                }
                else if (this.fgPqr0bI3V)
                {
                    this.operationNotice = TsLocalization.FindStringByLocal("6TDiskGPTPartNotAccept");
                    this.noticeBlocksOperation = true;
                }
                else if (this.currentDiskIsMBRType)
                {
                    this.operationNotice = TsLocalization.FindStringByLocal("SamePartFormatConvertNotNec");
                    this.noticeBlocksOperation = true;
                }
                else if (GlobalVariable.CreatingPartitionUsedSize > 0.0)
                {
                    this.operationNotice = TsLocalization.FindStringByLocal("CreatingPartExcom");
                    this.noticeBlocksOperation = true;
                }
                else if (this.currentDiskIsSystem)
                {
                    this.operationNotice = TsLocalization.FindStringByLocal("PartOver1tNotAccept");
                    this.noticeBlocksOperation = true;
                }
                if (this.pendingConfirmation != null && !this.pendingConfirmation.hasOtherProtificationInfo)
                {
                    bool callHandle = PartitionManageVM.CallHandle;
                    GlobalVariable.RequestRedisplayDialog.ArgsHandleNeedBreak = !callHandle;
                    if (GlobalVariable.RequestRedisplayDialog.RedisplayingDialog.GetValueOrDefault())
                    {
                        this.host.SendMessage<Tuple<GlobalTranslatedMsg, string>>(GlobalTranslatedMsg.RedisplayTasksNeedToBeConfirmedMethod, new Tuple<GlobalTranslatedMsg, string>(this.pendingConfirmation.Conditions, this.jE2wnUtLUJ));
                        this.host.SendMessage<string>(GlobalTranslatedMsg.RedisplayTasksNeedToBeConfirmedMethod, GlobalVariable.RequestRedisplayDialog.Remark);
                    }
                }
            }
        }

        /// <summary>
        /// Prepares the chosen operation: runs the prohibition check, clears the operation when a
        /// notice exists, checks BitLocker, adds non-initialization notices when PtEusevKTd is
        /// true, and on a locked disk queues the related operations.
        /// </summary>
        private void PrepareOperation()
        {
            this.CheckProhibitCertainOperation(this.ChosenOperation);
            this.jE2wnUtLUJ = string.Concat(new
            {
                tagpartname = this.currentPartitionName,
                GlobalVariable.CurrentDisk.Index,
                Limit6T = this.fgPqr0bI3V,
                LimitAlign = this.currentDiskCanInitDisk,
                LimitSame = this.currentDiskIsMBRType,
                LimitTbit = this.currentDiskIsSystem
            });
            // Any existing notice, blocking or not, resets ChosenOperation to None.
            if (this.operationNotice != null)
            {
                this.ChosenOperation = PartitionOperationType.None;
            }
            if (!this.noticeBlocksOperation)
            {
                // May itself reset ChosenOperation to None when the user does not unlock.
                this.CheckBitlockerBeforeOperation();
            }
            if (!this.noticeBlocksOperation)
            {
                string lowerInvariant = this.ChosenOperation.ToString().ToLowerInvariant();
                // The name test skips initialization operations: "InitializationDisk" lowered is
                // "initializationdisk", which contains "initializa".
                if (!lowerInvariant.Contains("initializa") && this.host.PtEusevKTd())
                {
                    // flag is false only when nUxeUzj47T is null and the disk is locked; only then
                    // do the notices below block. Example: an unlocked disk gets the notice
                    // without blocking.
                    bool flag = this.nUxeUzj47T != null || this.diskBitLockerStatus != BitLockerStatus.Locked;
                    if (GlobalVariable.IsConvertingDiskType)
                    {
                        if (GlobalVariable.ConvertToGPT)
                        {
                            this.operationNotice = TsLocalization.FindStringByLocal("partconversionerr4");
                        }
                        else
                        {
                            this.operationNotice = TsLocalization.FindStringByLocal("PartNumConversionErr");
                        }
                        this.noticeBlocksOperation = !flag;
                    }
                    else if (this.fgPqr0bI3V)
                    {
                        this.operationNotice = TsLocalization.FindStringByLocal("6TDiskGPTPartNotAccept");
                        this.noticeBlocksOperation = !flag;
                    }
                    else if (this.currentDiskIsMBRType)
                    {
                        this.operationNotice = TsLocalization.FindStringByLocal("SamePartFormatConvertNotNec");
                        this.noticeBlocksOperation = !flag;
                    }
                    else if (this.currentDiskIsSystem)
                    {
                        this.operationNotice = TsLocalization.FindStringByLocal("PartOver1tNotAccept");
                        this.noticeBlocksOperation = !flag;
                    }
                }
            }
            // On a locked disk that is not blocked, the related operations are queued before the
            // checks are repeated.
            if (!this.noticeBlocksOperation && this.diskBitLockerStatus == BitLockerStatus.Locked)
            {
                List<PartitionOperation> addOperate;
                // For edit and delete, pending operations marked as cursor targets are queued
                // together with the selected operation; CreatePartition queues all pending
                // creations; any other operation queues just the selected one.
                if (this.ChosenOperation.IsOneOf(new PartitionOperationType[] { PartitionOperationType.PartEdit, PartitionOperationType.PartDelete }))
                {
                    addOperate = GlobalVariable.ApplyPartitionOperateData.Where<PartitionOperation>((PartitionOperation op) => op.CursorTargetArgument || op.CursorDeleteTargetPartitionObject).ToList<PartitionOperation>();
                    addOperate.Add(GlobalVariable.BasicWork.GetOrCreateSelectedOperation());
                }
                else if (this.ChosenOperation == PartitionOperationType.CreatePartition)
                {
                    addOperate = GlobalVariable.ApplyPartitionOperateData.Where<PartitionOperation>((PartitionOperation op) => op.Type == PartitionOperationType.CreatePartition).ToList<PartitionOperation>();
                }
                else
                {
                    addOperate = new List<PartitionOperation>()
                    {
                        GlobalVariable.BasicWork.GetOrCreateSelectedOperation()
                    };
                }
                GlobalVariable.BasicWork.QueueNew(addOperate);
                // The prohibition check and the log string are run again after queueing so they
                // reflect the new queue.
                this.CheckProhibitCertainOperation(this.ChosenOperation);
                this.jE2wnUtLUJ = string.Concat(new
                {
                    tagpartname = this.currentPartitionName,
                    GlobalVariable.CurrentDisk.Index,
                    Limit6T = this.fgPqr0bI3V,
                    LimitAlign = this.currentDiskCanInitDisk,
                    LimitSame = this.currentDiskIsMBRType,
                    LimitTbit = this.currentDiskIsSystem
                });
            }
        }

        /// <summary>
        /// False when no partition creation was remembered; otherwise true only for the disk whose
        /// Device_id was saved with it.
        /// </summary>
        private bool IsNewCreatedDisk(DiskInfo e)
        {
            return this.newCreatedInfo != null && e.Device_id == this.newCreatedInfo.Item1;
        }

        /// <summary>
        /// Copies a partition's identifying values at one moment so FindMatchingPartition can find
        /// it again in a disk list by offset, mount point or Uuid; all values are set only by
        /// Create.
        /// </summary>
        private sealed class PartitionSnapshot
        {
            public string PartitionId { get; private set; }

            public string DiskHardwareId { get; private set; }

            public string PartitionName { get; private set; }

            public string MountPoint { get; private set; }

            public long Offset { get; private set; }

            public double Size { get; private set; }

            public bool IsNewCreated { get; private set; }

            /// <summary>
            /// A null partition gives an empty snapshot (null strings, Offset 0, Size 0,
            /// IsNewCreated false); FindMatchingPartition then searches the first disk for offset
            /// 0. preferCreatedPartition is only copied to IsNewCreated.
            /// </summary>
            public static PartitionSnapshot Create(PartitionInfo partition, bool preferCreatedPartition = false)
            {
                PartitionSnapshot snapshot = new PartitionSnapshot();
                if (partition == null)
                {
                    return snapshot;
                }
                snapshot.PartitionId = partition.Uuid;
                // A partition without an owner disk leaves DiskHardwareId null, which
                // FindMatchingPartition treats as matching the first disk.
                snapshot.DiskHardwareId = partition.OwerDisk?.Device_id;
                snapshot.PartitionName = partition.Name;
                snapshot.MountPoint = partition.Mount_point;
                snapshot.Offset = partition.Disk_offset;
                snapshot.Size = partition.Total_size;
                snapshot.IsNewCreated = preferCreatedPartition;
                return snapshot;
            }
        }
    }
}
