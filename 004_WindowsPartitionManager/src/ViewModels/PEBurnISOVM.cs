/*
 * Drives the screen that writes a bootable PE image to a disk: it lists the image files found on
 * disk, lets the user delete or pick one, and runs the write. Picking an image goes through
 * ExecuteGoTo to ExcutingBurn, which checks the target disk for locked BitLocker volumes, asks the
 * partition helper over GlobalData.Communicator to start, waits for its reply, and then runs the
 * write form on a background thread. CurrAction and bBurnring are shared between that thread, the
 * stop command and the cancel path, which read them to decide how to stop. Pages that are not
 * shown are kept in GlobalData.OtherPageVMs: OnPageUnLoaded adds this page, InitBurnState removes
 * it, and a starting write stops every page listed there. Progress goes to both the page and the
 * global bar, from download callbacks, fixed steps and a 100 ms timer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.IO;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Data;
using System.Timers;
using Microsoft.Win32;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Properties;
using System.Windows;
using WindowsPartitionManager.Helper;
using System.Threading;
using System.Windows.Controls.Primitives;
using System.Data.SQLite;
using System.Windows.Controls;
using TS.Downloader;
using TS.Language;
using TS.MvvmLight.Command;
using ObteRex;

namespace WindowsPartitionManager.ViewModels
{
    public class PEBurnISOVM : PageVMBase, IPEPageVM
    {

        #region private member

        /// <summary>
        /// Polls repair progress once StartTimer has run; it is created on the first start and only
        /// re-enabled after that.
        /// </summary>
        private System.Timers.Timer mPrgTimer;
        private string mIsoPath;
        private string mDownloadPath;
        private bool bPanelIsShow;
        private bool bDiskPanelIsShow;
        /// <summary>
        /// True from the start of the write setup in ExcutingBurn until the write form returns;
        /// StopBurn keeps sending stop commands while it is true.
        /// </summary>
        private bool bBurnring;
        private PEBurnISOViewType _viewType;
        private ObservableCollection<DiskInfo> _diskInfoCollect;
        private ErrorCode _failReslut;
        private bool _isBurnSuccess;
        private double _progress;
        private ObservableCollection<ISOInfo> _isoInfoCollection;
        private ISOInfo _selectIsoInfo;
        /// <summary>
        /// Where the write stands: Initial before a write, Doing once the partition helper
        /// answered, Done after the write form returns, Cancelling while StopBurn runs, Finish
        /// after a download completes. CancelCurrOperate and StopBurn choose their path from it.
        /// </summary>
        private TaskStep _currAction;

        #endregion


        #region ui bind

        /// <summary>
        /// Which panel the page shows: the image list on load, reset and stop, the disk check while
        /// a write starts, the power panel after a write that was not cancelled. CancelCurrOperate
        /// reads it to know whether the download panel is up.
        /// </summary>
        public PEBurnISOViewType ViewType
        {
            get { return _viewType; }
            set { _viewType = value; }
        }

        public ObservableCollection<DiskInfo> DiskInfoCollection
        {
            get { return _diskInfoCollect; }
            set { _diskInfoCollect = value; }
        }

        public ErrorCode FailReslut
        {
            get { return _failReslut; }
            set
            {
                _failReslut = value;
            }
        }

        public bool IsBurnSuccess
        {
            get { return true; }
            set
            {
                _isBurnSuccess = value;

            }
        }

        public double Progress
        {
            get { return _progress; }
            set { _progress = value; }
        }

        /// <summary>
        /// The setter replaces the whole collection and raises a change so bound lists pick up the
        /// new instance; adding or removing items in place is not announced here.
        /// </summary>
        public ObservableCollection<ISOInfo> ISOInfoCollection
        {
            get { return _isoInfoCollection; }
            set
            {
                _isoInfoCollection = value;
                RaisePropertyChanged(nameof(ISOInfoCollection));
            }
        }

        /// <summary>
        /// Setting a non-null image runs the BitLocker check, which may set the selection back to
        /// null; setting null skips that check, so the inner reset cannot recurse. This setter
        /// raises no change of its own; RefreshISOView does.
        /// </summary>
        public ISOInfo SelectISOInfo
        {
            get { return _selectIsoInfo; }
            set
            {
                _selectIsoInfo = value;
                if (null != value)
                {
                    ChangeRemoveBitLockerToValue();
                }

            }
        }

        public TaskStep CurrAction
        {
            get => _currAction;
            set => _currAction = value;
        }


        /// <summary>
        /// Which PE writing screen this is.
        /// </summary>
        public PageType CurrPageType { get; set; }

        /// <summary>
        /// Cancels the running image download; null while none runs.
        /// </summary>
        public CancellationTokenSource CancelSource { get; set; }

        public PEBurnISOVM()
        {
        }


        #endregion

        #region override baseclass function

        /// <summary>
        /// Order matters: InitBurnState takes this page out of OtherPageVMs first,
        /// ResetISOVariableInfo clears delete marks on the previous list before GetAllISOInfos
        /// replaces it, and RefreshISOView comes last so the view reads the new list and the
        /// cleared selection.
        /// </summary>
        protected override void OnPageLoaded()
        {
            // Starts as false, which makes ExcutingBurn report 75 rather than 50 as the first step
            // unless it is set again before a write.
            InstallPEMessage.bShouldDownLoadIso = false;
            ViewType = PEBurnISOViewType.PEBurnISO_ViewWaitISO;
            InitBurnState();
            CurrPageType = PageType.PEBurnISONew;
            ResetISOVariableInfo();
            LoadPageData();
            CurrAction = TaskStep.Initial;
            GetAllISOInfos();
            RefreshISOView();
        }



        /// <summary>
        /// A page that is not shown is told about the other PE screens' work.
        /// </summary>
        protected override void OnPageUnLoaded()
        {
            base.OnPageUnLoaded();
            // The Contains check keeps the page in the list at most once across repeated unloads.
            if (!GlobalData.OtherPageVMs.Contains(this))
            {
                GlobalData.OtherPageVMs.Add(this);
            }
        }

        protected override void OnUpdateDiskInfo()
        {
            UpdateDiskInfos();
        }

        /// <summary>
        /// Selecting a partition on this page means selecting an image.
        /// </summary>
        protected override void OnPartitionSelected(object obj)
        {
            SelectPartition(obj);
        }

        /// <summary>
        /// Disk selection is ignored; the target disk comes from CPCloudInfo when the write starts.
        /// </summary>
        protected override void OnDiskSelected(object obj)
        {
        }

        /// <summary>
        /// Every operate type leads to the same reset and return home.
        /// </summary>
        protected override void OnBackToMain(OperateType operateType)
        {
            ResetToMain();
        }

        /// <summary>
        /// While a write is under way only the stop command is sent and no cancel-complete notice
        /// follows; otherwise a running download on the download panel is cancelled and the main
        /// frame is told the cancel finished.
        /// </summary>
        protected override void CancelCurrOperate()
        {
            if (_currAction != TaskStep.Initial)
                CancelBurn();
            else
            {
                if (ViewType == PEBurnISOViewType.PEBUrnISO_ViewDownLoadPE)
                {
                    // CancelSource is null when no download was started, so the cancel is skipped.
                    if (null != CancelSource)
                    {
                        CancelSource.Cancel();
                    }
                }
                NoticeCancelOperationComplete();
            }
        }

        #endregion

        #region  ui bind delegate

        /// <summary>
        /// Each get returns a new command. The selection is read into a local and cleared before
        /// the write starts, so the list shows nothing selected and clearing it does not run the
        /// BitLocker check; with nothing selected the command does nothing.
        /// </summary>
        public DelegateCommand ExecuteGoTo
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    if (null != SelectISOInfo)
                    {
                        NoticeMainFrame(OperateType.SetHidePanel);
                        ISOInfo info = SelectISOInfo;
                        SelectISOInfo = null;
                        ExcutingBurn(info.ISOPath);
                        // Sent once ExcutingBurn returns, whether or not the write it started has
                        // ended.
                        NoticeMainFrame(OperateType.SetShowPanel);
                    }

                });
            }
        }

        public DelegateCommand ExecuteBack
        {
            get
            {
                return new DelegateCommand(ResetToMain);
            }
        }

        public DelegateCommand ExecuteISOSelectChange
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    RefreshISOView();
                });
            }
        }

        /// <summary>
        /// StopBurn can loop until the write thread clears bBurnring, so it runs on its own
        /// background thread and the command returns at once.
        /// </summary>
        public DelegateCommand ExecuteStop
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    Thread thStop = new Thread(StopBurn);
                    thStop.IsBackground = true;
                    thStop.Start();
                });
            }
        }

        /// <summary>
        /// The item is marked Pending, then Deleting while its file is removed, then Finish; when
        /// the file is already gone the mark stays Pending and the item is only taken out of the
        /// lists.
        /// </summary>
        public DelegateCommand<object> ExecuteDelete
        {
            get
            {
                return new DelegateCommand<object>((obj) =>
                {
                    if (null != obj)
                    {
                        var iso = obj as ISOInfo;
                        iso.DeleteMode = DeleteModeType.Pending;
                        if (File.Exists(iso.ISOPath))
                        {
                            iso.DeleteMode = DeleteModeType.Deleting;
                            File.Delete(iso.ISOPath);
                            // Waits at most 20 × 100 ms = 2 seconds for the file to disappear;
                            // Finish is set whether or not it did.
                            int deleteTempCount = 20;
                            while ((File.Exists(iso.ISOPath)) && deleteTempCount > 0)
                            {
                                --deleteTempCount;
                                Thread.Sleep(100);
                            }
                            iso.DeleteMode = DeleteModeType.Finish;
                        }


                        // Local images are removed from the local list and saved; net images stay
                        // listed and only lose their IsAddLocal flag.
                        switch (iso.ISOType)
                        {
                            case ISOType.LocalISO:
                                LocalISOInfo.Instance.ISOCollection.Remove(iso);
                                LocalISOInfo.Instance.SaveISOInfo();
                                var NewCollect = new ObservableCollection<ISOInfo>(LocalISOInfo.Instance.ISOCollection);
                                // On the image list panel the page's own list gets the new
                                // contents; on any other panel it is set to null. Either way the
                                // main window gets a copy and every page in OtherPageVMs reloads
                                // its list.
                                if (ViewType == PEBurnISOViewType.PEBurnISO_ViewWaitISO)
                                {
                                    ISOInfoCollection =
                                        new ObservableCollection<ISOInfo>(NewCollect);

                                    GlobalData.MainVM.PEProgramInfos = new ObservableCollection<ISOInfo>(NewCollect);
                                    GlobalData.OtherPageVMs.ForEach(pageVM =>
                                    {
                                        pageVM.NoticeLocalPETableChanged();
                                    });
                                }
                                else
                                {
                                    ISOInfoCollection = null;
                                    GlobalData.MainVM.PEProgramInfos = new ObservableCollection<ISOInfo>(NewCollect);
                                    GlobalData.OtherPageVMs.ForEach(pageVM =>
                                    {
                                        pageVM.NoticeLocalPETableChanged();
                                    });

                                }
                                break;
                            case ISOType.NetISO:
                                // Net entries are matched by path; when none matches nothing is
                                // changed or saved.
                                var item = NetISOInfo.Instance.ISOCollection.FirstOrDefault(_ => _.ISOPath == iso.ISOPath);
                                if (null != item)
                                {
                                    item.DbInfo.IsAddLocal = AddLocalType.IsNot;
                                    NetISOInfo.Instance.SaveISOInfo();
                                    UpdateInstalledInstallPEs(ISOType.NetISO);
                                }
                                break;
                        }
                    }
                });
            }
        }

        public DelegateCommand ExcuteDropLink
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    // Opens a fixed web address through ProcessHelper.RunProgram.
                    ProcessHelper.RunProgram("https://gparted.org/live");
                });
            }
        }

        #endregion

        #region unit function

        /// <summary>
        /// No writing runs on a page being shown; the page is no longer one of the others.
        /// </summary>
        private void InitBurnState()
        {
            bBurnring = false;
            Progress = 0;
            FailReslut = ErrorCode.NoError;
            GlobalData.OtherPageVMs.Remove(this);
        }

        private void LoadPageData()
        {
            UpdateDiskInfos();
        }

        /// <summary>
        /// Raises a change for both, since the SelectISOInfo setter and direct field writes
        /// announce nothing.
        /// </summary>
        private void RefreshISOView()
        {
            RaisePropertyChanged(nameof(ISOInfoCollection));
            RaisePropertyChanged(nameof(SelectISOInfo));
        }

        /// <summary>
        /// The disks a PE image can be written to.
        /// </summary>
        private void UpdateDiskInfos()
        {
            // Rebuilt from App.DiskInfoCollection on each call; only disks passing IsBurnDisk are
            // kept.
            DiskInfoCollection = new ObservableCollection<DiskInfo>(App.DiskInfoCollection.Disks.Where(IsBurnDisk));
        }

        /// <summary>
        /// The chosen image; a choice without an image takes the first listed.
        /// </summary>
        private void SelectPartition(object obj)
        {
            // An argument that is not an ISOInfo, null included, falls back to the first image, or
            // to null when the list is null or empty; the setter then runs the BitLocker check.
            SelectISOInfo = obj as ISOInfo ?? ISOInfoCollection?.FirstOrDefault();
        }

        private void ResetToMain()
        {
            // Reset runs before GoHome so the page is back on the list panel with no progress when
            // shown again.
            Reset();
            GlobalData.MainVM.GoHome();
        }

        /// <summary>
        /// Stops the writing in the partition helper; true when it stopped.
        /// </summary>
        private bool CancelBurn()
        {
            return GlobalData.Communicator.InternalCmd.RespondInteralCmd(InternalCmdType.Stop);
        }

        /// <summary>
        /// Tells the main frame and the loaded pages how the writing stands.
        /// </summary>
        private void NoticeMainFrame(OperateType operateType)
        {
            GlobalManager.OperateMessageCast(operateType);
        }

        /// <summary>
        /// The cancel has ended, which sends the pages back to main.
        /// </summary>
        private void NoticeCancelOperationComplete()
        {
            // Both values are combined with a bitwise or into one OperateType, so the enum is used
            // as a set of flags here.
            NoticeMainFrame(OperateType.取消 | OperateType.Completed);
        }

        /// <summary>
        /// Sets the page value and the global bar from the same integer: 50 or 75 when the
        /// partition helper answers, and half the download percent while downloading.
        /// </summary>
        private void NoticeBurnProgress(int progress)
        {
            Progress = progress;
            GlobalData.BarDisInfo.BarPercentStr = progress;
            GlobalData.BarDisInfo.Update(progress);
        }

        /// <summary>
        /// The page as before a writing: no progress, no earlier outcome, the image list shown.
        /// </summary>
        private void Reset()
        {
            // Clearing OperateResult.Result matters: the write thread reads it after
            // RetryAndReturn to tell a cancelled write from a finished one, so an old cancel must
            // not carry over.
            Progress = 0;
            ProgressUIUnit.Instance.PrgValue = 0;
            GlobalData.OperateResult.Result = default(OperateType);
            ViewType = PEBurnISOViewType.PEBurnISO_ViewWaitISO;
        }

        /// <summary>
        /// The images changed: the list is read again, and the main window gets it.
        /// </summary>
        private void UpdateInstalledInstallPEs(ISOType isoType)
        {
            GetAllISOInfos();
            // Copies the freshly read list into a new collection for the main window; isoType is
            // not read.
            GlobalData.MainVM.PEProgramInfos = new ObservableCollection<ISOInfo>(ISOInfoCollection);
        }

        /// <summary>
        /// A message box closed while the image was written; a cancelled one marks the writing as
        /// cancelled by the user.
        /// </summary>
        private void LicenseMsgWaiting(MsgType msgType)
        {
            DebugLog.Instance.WriteLogLine("LicenseMsgWaiting " + msgType);
            if (msgType == MsgType.CANCEL_MSG)
            {
                // This is the value the write thread checks once RetryAndReturn has returned.
                GlobalData.OperateResult.Result = OperateType.SetHidePanelWithCancel;
            }
        }

        /// <summary>
        /// Writing needs the disk's BitLocker volumes unlocked: select says whether none is
        /// locked. Without a disk to write to, the writing is reported as not ready.
        /// </summary>
        private void CheckPasswordRemovedAsync(DiskInfo diskInfo, Action<bool> select)
        {
            if (diskInfo == null)
            {
                FailInformation.Instance.BurnNoReadyFinish(ErrorCode.Failed_BURNING_PARAMETER, FailCommLevelType.UserCancel);
                NoticeMainFrame(OperateType.SetHidePanelForceNoNetwork);
                return;
            }
            // The callback runs before this method returns, with true when no partition of the
            // disk has IsBitLocker set; a null disk never reaches it.
            select(!diskInfo.Partitions.Any(e => e.IsBitLocker));
        }

        public void NoticeLocalPETableChanged()
        {
            GetAllISOInfos();
        }

        public void StopCurrOperation()
        {
            CancelCurrOperate();
        }

        /// <summary>
        /// Builds a new list in two passes. Unlocked cloud images whose file exists come first,
        /// skipping any whose path or UUID is already listed: two cloud entries with the same UUID
        /// but different files give one item, the first. Local images are read only when that pass
        /// leaves the list empty, and there duplicates are checked by path alone.
        /// </summary>
        public void GetAllISOInfos()
        {
            ISOInfoCollection = new ObservableCollection<ISOInfo>();
            // Also replaces CPCloudInfo.Instance.ISOCollection with only the entries whose file
            // exists; StopBurn later copies that list back into the page.
            CPCloudInfo.Instance.ISOCollection = CPCloudInfo.Instance.GetCPPEProgramInfos().Select(_ => _).Where(_ =>
                File.Exists(_.ISOPath)).ToList();
            foreach (var item in CPCloudInfo.Instance.ISOCollection)
            {
                if (null == ISOInfoCollection.FirstOrDefault(_ => _.ISOPath == item.ISOPath)//not same path
                    && null == ISOInfoCollection.FirstOrDefault(_ => _.DbInfo.UUID == item.DbInfo.UUID)// not same uuid
                    && item.DbInfo.IsLock == PELockType.UnLock)
                {
                    ISOInfoCollection.Add(item);
                }
            }

            if (0 == ISOInfoCollection.Count)
            {
                LocalISOInfo.Instance.ISOCollection =
                    LocalISOInfo.Instance.LocalIsoInfoCollection.Select(_ => _).Where(_ => File.Exists(_.ISOPath)).ToList();
                foreach (var item in LocalISOInfo.Instance.ISOCollection)
                {
                    if (null == ISOInfoCollection.FirstOrDefault(_ => _.ISOPath == item.ISOPath) &&
                    item.DbInfo.IsLock == PELockType.UnLock)
                    {
                        ISOInfoCollection.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Acts only when GlobalData.BitLockFailInfo.Item1 is set, a PPNGuid exists, an image is
        /// selected, and that image yields a non-empty path from GetRemoveBitLockerCmd and
        /// PENewReplacePath. Then the selection is dropped, the panel hidden, a not-ready failure
        /// with ErrorCode.UnSupportRemove and the PPNGuid reported, and the removal task started.
        /// </summary>
        public void ChangeRemoveBitLockerToValue()
        {
            if (GlobalData.BitLockFailInfo.Item1 &&
                null != BitLocker.Instance.PPNGuid &&
                null != SelectISOInfo &&
                !string.IsNullOrEmpty(SelectISOInfo.GetRemoveBitLockerCmd(BitLocker.Instance.PPNGuid)
                    .PENewReplacePath(null, ISOInfoCollection))
            )
            {
                // Setting null re-enters the setter, which skips this check for null, so there is
                // no loop.
                SelectISOInfo = null;
                NoticeMainFrame(OperateType.SetHidePanel);
                FailInformation.Instance.BurnNoReadyFinish(ErrorCode.UnSupportRemove,
                    FailCommLevelType.UserCancel,
                    BitLocker.Instance.PPNGuid);
                BitLocker.Instance.RemoveBitLockerInPE.Start();
                return;
            }



        }
        /// <summary>
        /// With a 100 ms interval and AutoReset, OnProgressTimerElapsed runs again and again on a
        /// thread-pool thread until Enabled is cleared; a second call only re-enables the same
        /// timer instead of adding another Elapsed handler.
        /// </summary>
        public void StartTimer()
        {
            if (null == mPrgTimer)
            {
                mPrgTimer = new System.Timers.Timer();
                mPrgTimer.Elapsed += OnProgressTimerElapsed;
                mPrgTimer.Interval = 100;
                mPrgTimer.AutoReset = true;
                mPrgTimer.Enabled = true;
            }
            else
            {
                mPrgTimer.Enabled = true;
            }
        }

        /// <summary>
        /// The panel is hidden first in every case; with a service version below 2 nothing else
        /// happens. Otherwise the backup step is set to 10, and only if that is accepted is repair
        /// info requested; a refusal goes to RepairRecovery.
        /// </summary>
        public void GetRepairInfo()
        {
            NoticeMainFrame(OperateType.SetHidePanel);
            if (GlobalData.LocalMachineServiceVersion >= 2)
            {
                bool isSetResult = GlobalData.
                    Communicator.
                    GetPhysicalInfo.
                    SetBackUpStep(10);

                DebugLog.Instance.WriteLogLine(LogHelper.GetMethodFullName(), LogType.Debug);
                if (isSetResult)
                {
                    DebugLog.Instance.WriteLogLine("Renovation start", LogType.Debug);
                    GlobalData.
                        Communicator.
                        GetPhysicalInfo.
                        GetRepairInfo(SeletctLogType.Yes);
                }
                else
                {
                    DebugLog.Instance.WriteLogLine("Renovation fail", LogType.Debug);
                    FailInformation.Instance.RepairRecovery();
                }
            }

        }

        /// <summary>
        /// Writes the field, not SelectISOInfo, so clearing the selection on load neither runs the
        /// BitLocker check nor raises a change; RefreshISOView announces it later.
        /// </summary>
        void ResetISOVariableInfo()
        {
            if (null != ISOInfoCollection)
            {
                foreach (var item in ISOInfoCollection)
                {
                    item.DeleteMode = DeleteModeType.None;
                }
            }
            _selectIsoInfo = null;
        }

        /// <summary>
        /// Everything after the log line runs in the callback given to BootHelp.InstallNextBoot for
        /// InstallOSType.PE70. There the page resets, shows the disk check, takes the target disk
        /// from CPCloudInfo, and once the BitLocker check calls back, watches the helper's replies,
        /// sends the image path and waits for an answer.
        /// </summary>
        void ExcutingBurn(string isoPath)
        {
            DebugLog.Instance.WriteLogLine(LogHelper.GetMethodFullName(), LogType.Debug);
            BootHelp.InstallNextBoot(InstallOSType.PE70, () =>
            {
                bBurnring = true;
                FailReslut = ErrorCode.NoError;
                FailInformation.Instance.CurrFunType = FuncType.BurnISOType;
                FailInformation.Instance.CurrFailInfo.FuncType = FuncType.BurnISOType;

                NoticeMainFrame(OperateType.SetHidePanel);
                // Reset comes after the flags are set and clears any earlier cancel result; the
                // disk check panel then replaces the list panel Reset chose.
                Reset();
                ViewType = PEBurnISOViewType
                .PEBurnISO_ViewCheckDisk;
                DiskInfo info = CPCloudInfo.Instance.GetBurnDiskInfo();

                CheckPasswordRemovedAsync(info, select =>
                {
                    // IsSelected records whether the disk had no locked volume; the write request
                    // is sent either way.
                    info.IsSelected = select;
                    // Watching starts before the path is sent, so replies to that request reach
                    // OnBurnCmdNotify.
                    var watcher = GlobalData.Communicator.InternalCmd.Watch<BaseLibCommunicationInfo<string>>(evt =>
                    {
                        this.OnBurnCmdNotify(evt);
                    });
                    GlobalData.Communicator.InternalCmd.SetBurnPEISOResult(isoPath);
                    // Waits up to 30 × 3000 = 90,000 ms, that is 90 seconds, for the helper to
                    // answer.
                    if (watcher.Wait(30 * 3000))
                    {
                        CurrAction = TaskStep.Doing;
                        // First step on the bar: 50 when a download was needed, since downloads
                        // fill 0 to 50 through OnDownloadProgressChanged; 75 otherwise.
                        if (InstallPEMessage.bShouldDownLoadIso)
                        {
                            NoticeBurnProgress(50);

                        }
                        else
                        {
                            NoticeBurnProgress(75);

                        }

                        Thread thBurnPEIso = new Thread(() =>
                        {
                            BootHelp.ResetBcdConfigData();
                            // Each page in OtherPageVMs is told to stop before the write and runs
                            // its own CancelCurrOperate.
                            if (!GlobalData.OtherPageVMs.IsNullOrEmpty())
                            {
                                GlobalData.OtherPageVMs.ForEach(pageVM =>
                                {
                                    pageVM.StopCurrOperation();

                                });
                            }

                            DebugLog.Instance.WriteLogLine("GlobalData.OtherPageVMs", LogType.ForTest);
                            foreach (var item in GlobalData.OtherPageVMs)
                            {
                                DebugLog.Instance.WriteLogLine(item.GetType().ToString(), LogType.ForTest);
                            }

                            DebugLog.Instance.WriteLogLine("GlobalData.OtherPageVMs End", LogType.ForTest);
                            PEBurnISOVMForm pEBurnISOVMForm;
                            // NewBatch8 picks PEBurnISOVMForm192; every other value uses the base
                            // form.
                            switch (GlobalData.ConvertPartitionUIList)
                            {
                                case ConvertPartitionUIConfig.NewBatch8:
                                    pEBurnISOVMForm = new PEBurnISOVMForm192();
                                    break;
                                default:
                                    pEBurnISOVMForm = new PEBurnISOVMForm();
                                    break;
                            }



                            // Subscribed only around RetryAndReturn, so a message box closed
                            // during the write can mark it cancelled through LicenseMsgWaiting;
                            // removing the handler right after keeps later boxes from affecting
                            // this page.
                            MessageBoxCommon.JustCurrentMsgBoxEventComplete += OnMsgBoxEventComplete;
                            ErrorCode nRet_1 = pEBurnISOVMForm.RetryAndReturn();
                            // Cleared as soon as the form returns, which lets a running StopBurn
                            // loop end.
                            bBurnring = false;
                            MessageBoxCommon.JustCurrentMsgBoxEventComplete -= OnMsgBoxEventComplete;
                            CurrAction = TaskStep.Done;
                            // Three outcomes: success without a cancel sets OFonewithLua and shows
                            // the power panel; success after a cancelled message box replaces the
                            // window's view model; any error code hides the panel and reports it
                            // as not ready.
                            if (nRet_1 == ErrorCode.NoError)
                            {
                                if (GlobalData.OperateResult.Result != OperateType.SetHidePanelWithCancel)
                                {
                                    GlobalData.OFonewithLua = true;
                                    ViewType = PEBurnISOViewType.PEBurnISO_ViewPower;

                                }
                                else
                                {
                                    NoticeMainFrame(OperateType.RestFormWithoutHidePanel);
                                    // CurrPageVM and MainVM get two separate MainWindowVM
                                    // instances; the window binds to the CurrPageVM one.
                                    GlobalData.CurrPageVM = new MainWindowVM();
                                    GlobalData.MainVM = new MainWindowVM();
                                    GlobalData.MainWin.DataContext = GlobalData.CurrPageVM;
                                }

                            }
                            else
                            {
                                NoticeMainFrame(OperateType.SetHidePanelForceNoNetwork);
                                FailInformation.Instance.BurnNoReadyFinish(nRet_1,
                                    FailCommLevelType.UserCancel);
                            }
                        });
                        thBurnPEIso.IsBackground = true;
                        thBurnPEIso.Start();
                    }
                    else
                    {
                        // No answer within the wait: reported as a failed write with
                        // ErrorCode.HaveNoInfoFromPE and the panel hidden.
                        FailInformation.Instance.BurnFailFinish(ErrorCode.HaveNoInfoFromPE);
                        NoticeMainFrame(OperateType.SetHidePanelForceNoNetwork);

                    }

                });

            });

        }

        void OnBurnCmdNotify(BaseLibCommunicationInfo<string> e)
        {
            // The switch reads the shared MACHINESYSTEMSTEP.InternalCmdString, not the event
            // value. WaitInstallInfo and OnInternalCmdNotify switch on e.Data instead.
            switch (MACHINESYSTEMSTEP.InternalCmdString)
            {
                case ConstLabel.SetPEConfig:
                    GlobalData.Communicator.MachManager.NotifyInternalCmd(BurnDownloader.PEconfig);
                    break;
                case ConstLabel.SetPEISOResult:
                    GlobalData.Communicator.MachManager.SendNotifyString(UpdateHelp.GetPEDowning());
                    break;
                case ConstLabel.DonotNeedDowmPE:
                    GlobalData.Communicator.MachManager.NotifyInternalCmd();
                    break;
                default:
                    break;
            }
        }



        /// <summary>
        /// Returns the same text that the SetPEISOResult reply sends.
        /// </summary>
        string GetPEDowningInfo()
        {
            return UpdateHelp.GetPEDowning();
        }

        bool IsBurnAllowed()
        {
            return true;
        }

        /// <summary>
        /// Picks the driver page by CurrPageType: PEBurnISOWin10 gives PEAddDriverVM, PEBurnISONew
        /// gives UEWE10PEAddDriverVM; with any other type CurrPageVM is left as it is but still
        /// rebound to the window.
        /// </summary>
        void OnDiskCheckFinished(DiskInfo e)
        {

            if (CurrPageType == PageType.PEBurnISOWin10)
                GlobalData.CurrPageVM = new PEAddDriverVM();
            else if (CurrPageType == PageType.PEBurnISONew)
                GlobalData.CurrPageVM = new UEWE10PEAddDriverVM();

            GlobalData.MainWin.DataContext = GlobalData.CurrPageVM;

        }

        /// <summary>
        /// Removes the config result file and the check file, reports the failure with the given
        /// code, then hides the panel.
        /// </summary>
        void OnBurnFailed(ErrorCode e)
        {
            UtilityHelper.RmFile(ConstHelper.ISOBurnConfigResult);
            UtilityHelper.RmFile(PBDSCheck.PBDSCheckISOFile);
            FailInformation.Instance.BurnFailFinish(e);

            NoticeMainFrame(OperateType.SetHidePanel);
        }

        /// <summary>
        /// Runs on its own thread from ExecuteStop. Before a write it only hides the panel. During
        /// one it marks Cancelling, then repeats the ControlCmdType.RebootNow command and the stop
        /// command, with three 1 ms sleeps per pass, until the write thread clears bBurnring, and
        /// shows the list from CPCloudInfo again. In any other step it does nothing.
        /// </summary>
        void StopBurn()
        {
            switch (_currAction)
            {
                case TaskStep.Initial:
                    NoticeMainFrame(OperateType.SetHidePanelForceNoNetwork);
                    break;
                case TaskStep.Doing:
                    _currAction = TaskStep.Cancelling;

                    while (bBurnring)
                    {
                        GlobalData.Communicator.Power.ExcuteCmd(ControlCmdType.RebootNow, 0);
                        Thread.Sleep(1);
                        Thread.Sleep(1);
                        Thread.Sleep(1);
                        GlobalData.Communicator.InternalCmd.RespondInteralCmd(InternalCmdType.Stop);
                    }
                    ViewType = PEBurnISOViewType
                        .PEBurnISO_ViewWaitISO;
                    CurrAction = TaskStep.Initial;
                    NoticeMainFrame(OperateType.SetHidePanelForceNoNetwork);
                    ISOInfoCollection = new ObservableCollection<ISOInfo>( CPCloudInfo.Instance.ISOCollection);
                    break;
                default:
                    break;
            }


        }

        /// <summary>
        /// Integer halving maps the download to the lower half of the bar: 75% shows as 37, 100% as
        /// 50.
        /// </summary>
        void OnDownloadProgressChanged(object e, DownloadProgressChangedEventArgs o)
        {
            DebugLog.Instance.WriteLogLine("DownloadProgressChanged:" + o.ProgressPercentage);
            NoticeBurnProgress(o.ProgressPercentage / 2);
        }

        /// <summary>
        /// The selection is kept in a local across the panel reset and set back afterwards, which
        /// runs the BitLocker check again for a non-null image.
        /// </summary>
        void OnDownloadCompleted(object e, AsyncCompletedEventArgs o)
        {
            var curr_Obj = SelectISOInfo;
            _currAction = TaskStep.Finish;
            ViewType = PEBurnISOViewType.PEBurnISO_ViewWaitISO;
            NoticeMainFrame(OperateType.SetHidePanelForceNoNetwork);
            SelectISOInfo = curr_Obj;
            DebugLog.Instance.WriteLogLine(LogHelper.GetMethodFullName(), LogType.Debug);
            if (null != o.Error)
            {
                DebugLog.Instance.WriteLogLine("Download e.Error: " + o.Error, LogType.Debug);
                MessageBoxCommon.
                    Show(Resources.MsgBox_DownloadErrorMsg + o.Error.Message,
                        GlobalData.MainWin);
            }
            else
            {
                DebugLog.Instance.WriteLogLine("Downloa Done", LogType.Debug);
                // Without an error the download counts as good only if TempConfigPEInfo exists;
                // otherwise a not-found message is shown.
                if (File.Exists(ConstHelper.TempConfigPEInfo))
                {
                    DebugLog.Instance.WriteLogLine("Downloa xml OK", LogType.Debug);
                }
                else
                {
                    MessageBoxCommon.Show(Resources.MsgBox_DownloadError404, GlobalData.MainWin);
                }
            }
        }

        /// <summary>
        /// Does nothing when NetConfigCollection is empty, leaving the list as it was. Otherwise
        /// each config becomes an ISOInfo whose LocationType is chosen in order: the
        /// ISOFileType.DownLoad path gives DownLoad, an existing file gives Local, a missing file
        /// with one of six boot names gives a fixed file under tools with DownLoad, anything else
        /// gives Net.
        /// </summary>
        void LoadNetISOInfos()
        {
            if (NetISOInfo.Instance.NetConfigCollection.Count > 0)
            {
                PELocationConfig.Instance.Load();
                var configs = NetISOInfo.Instance.NetConfigCollection;
                var collect = new ObservableCollection<ISOInfo>();
                ISOInfo info = null;
                foreach (var item in configs)
                {
                    var config = CreatePEDownLoadConfig(item);
                    info = new ISOInfo(config, DownLoadLocationType.Net);
                    if (info.ISOPath == ISOFileType.DownLoad)
                    {
                        info.DbInfo.LocationType = DownLoadLocationType.DownLoad;
                    }
                    else if (File.Exists(info.ISOPath))
                    {
                        info.DbInfo.LocationType = DownLoadLocationType.Local;
                    }
                    else
                    {
                        if (config.Name == ConstLabel.BOOT304LANG)
                        {
                            info.ISOPath = GlobalData.AppPath + @"tools\boot30gpen.iso";
                            info.DbInfo.LocationType = DownLoadLocationType.DownLoad;
                        }
                        else if (config.Name == ConstLabel.BOOT304LANG64)
                        {
                            info.ISOPath = GlobalData.AppPath + @"tools\boot30g64pen.iso";
                            info.DbInfo.LocationType = DownLoadLocationType.DownLoad;
                        }
                        else if (config.Name == ConstLabel.BOOT320LANG)
                        {
                            info.ISOPath = GlobalData.AppPath + @"tools\boot32gpen.iso";
                            info.DbInfo.LocationType = DownLoadLocationType.DownLoad;
                        }
                        else if (config.Name == ConstLabel.BOOT320LANG64)
                        {
                            info.ISOPath = GlobalData.AppPath + @"tools\boot32g64pen.iso";
                            info.DbInfo.LocationType = DownLoadLocationType.DownLoad;
                        }
                        else if (config.Name == ConstLabel.BOOT520LANG)
                        {
                            info.ISOPath = GlobalData.AppPath + @"tools\boot52gpen.iso";
                            info.DbInfo.LocationType = DownLoadLocationType.DownLoad;
                        }
                        else if (config.Name == ConstLabel.BOOT520LANG64)
                        {
                            info.ISOPath = GlobalData.AppPath + @"tools\boot52g64pen.iso";
                            info.DbInfo.LocationType = DownLoadLocationType.DownLoad;
                        }
                        else info.DbInfo.LocationType = DownLoadLocationType.Net;
                    }
                    // Under one fixed location label, paths containing these PE patterns are
                    // pointed at fixed files under tools and marked DownLoad, even when an earlier
                    // step chose Local.
                    if (FailInformation.Instance.LocationTypeStr == ConstLabel.A2022oct)
                    {
                        if (info.ISOPath.Contains("PE/**2.0**.iso"))
                        {
                            info.ISOPath = GlobalData.AppPath + @"tools\PE2.0.iso";
                            info.DbInfo.LocationType = DownLoadLocationType.DownLoad;
                        }
                        else if (info.ISOPath.Contains("PE/**3.0**.iso"))
                        {
                            info.ISOPath = GlobalData.AppPath + @"tools\PE3.0.iso";
                            info.DbInfo.LocationType = DownLoadLocationType.DownLoad;
                        }
                        else if (info.ISOPath.Contains("PE/**10.0**.iso"))
                        {
                            info.ISOPath = GlobalData.AppPath + @"tools\PE10.0.iso";
                            info.DbInfo.LocationType = DownLoadLocationType.DownLoad;
                        }
                        else if (info.ISOPath.Contains("PE/**11.0**.iso"))
                        {
                            info.ISOPath = GlobalData.AppPath + @"tools\PE11.0.iso";
                            info.DbInfo.LocationType = DownLoadLocationType.DownLoad;
                        }

                    }
                    // On the main-page recovery location, entries still at the DownLoad path
                    // marker get the same boot-name mapping as above; entries changed by earlier
                    // steps no longer match and are skipped.
                    if (CPLocationConfigCollection.Instance.IsLocationType(LocationPageType.MainPageReco))
                    {
                        if (info.ISOPath == ISOFileType.DownLoad)
                        {
                            if (config.Name == ConstLabel.BOOT304LANG)
                            {
                                info.ISOPath = GlobalData.AppPath + @"tools\boot30gpen.iso";
                                info.DbInfo.LocationType = DownLoadLocationType.DownLoad;
                            }
                            else if (config.Name == ConstLabel.BOOT304LANG64)
                            {
                                info.ISOPath = GlobalData.AppPath + @"tools\boot30g64pen.iso";
                                info.DbInfo.LocationType = DownLoadLocationType.DownLoad;
                            }
                            else if (config.Name == ConstLabel.BOOT320LANG)
                            {
                                info.ISOPath = GlobalData.AppPath + @"tools\boot32gpen.iso";
                                info.DbInfo.LocationType = DownLoadLocationType.DownLoad;
                            }
                            else if (config.Name == ConstLabel.BOOT320LANG64)
                            {
                                info.ISOPath = GlobalData.AppPath + @"tools\boot32g64pen.iso";
                                info.DbInfo.LocationType = DownLoadLocationType.DownLoad;
                            }
                            else if (config.Name == ConstLabel.BOOT520LANG)
                            {
                                info.ISOPath = GlobalData.AppPath + @"tools\boot52gpen.iso";
                                info.DbInfo.LocationType = DownLoadLocationType.DownLoad;
                            }
                            else if (config.Name == ConstLabel.BOOT520LANG64)
                            {
                                info.ISOPath = GlobalData.AppPath + @"tools\boot52g64pen.iso";
                                info.DbInfo.LocationType = DownLoadLocationType.DownLoad;
                            }

                        }
                    }
                    collect.Add(info);
                }

                // GlobalData.PrivateCloudIso and the page list become the same collection
                // instance.
                GlobalData.PrivateCloudIso = collect;
                ISOInfoCollection = GlobalData.PrivateCloudIso;
            }
        }

        /// <summary>
        /// Builds the download config for one site entry. If GlobalData.PEURLConfigList has entries
        /// for the file name and the first one's file exists in ToolsPath, those entries are
        /// returned at once with Current still 0 and nothing saved. Otherwise at most one local
        /// file is added, looked for in ToolsPath, then AppPath PE, then AppPath ISOs; only when
        /// none exists do the label-specific entries apply.
        /// </summary>
        PEDownLoadConfig CreatePEDownLoadConfig(SitePEConfig e)
        {
            PEDownLoadConfig info = new PEDownLoadConfig
            {
                Current = 0,
                Name = e.Name,
                ShortName = e.ShortName,
                FileSize = e.Size,
                DateTime = e.DateTime,
                Count = 1
            };

            var curCol = GlobalData.PEURLConfigList.Where(_ => _.FileName == e.FileName);
            if (curCol.Any() && File.Exists(GlobalData.ToolsPath + curCol.First().FileName))
            {
                info.URLs = new List<PEURLConfig>(curCol);
                return info;
            }

            if (File.Exists(GlobalData.ToolsPath + e.FileName))
            {
                info.URLs.Add(new PEURLConfig(GlobalData.ToolsPath + e.FileName, e.Size, e.DateTime));
            }
            else if (File.Exists(GlobalData.AppPath + @"PE\" + e.FileName))
            {
                info.URLs.Add(new PEURLConfig(GlobalData.AppPath + @"PE\" + e.FileName, e.Size, e.DateTime));
            }
            else if (File.Exists(GlobalData.AppPath + @"ISOs\" + e.FileName))
            {
                info.URLs.Add(new PEURLConfig(GlobalData.AppPath + @"ISOs\" + e.FileName, e.Size, e.DateTime));
            }
            else if (FailInformation.Instance.LocationTypeStr == ConstLabel.A2022oct &&
                     e.Name == ConstLabel.BOOT320LANG64)
            {
                // Each of these blocks adds the same three entries twice, six in all, for one boot
                // name.
                info.URLs.Add(new PEURLConfig("**tools|||boot32g64pen.iso", e.Size, e.DateTime));
                info.URLs.Add(new PEURLConfig("**PE|||boot32g64pen.iso", e.Size, e.DateTime));
                info.URLs.Add(new PEURLConfig("**ISOs|||boot32g64pen.iso", e.Size, e.DateTime));

                info.URLs.Add(new PEURLConfig("**tools|||boot32g64pen.iso", e.Size, e.DateTime));
                info.URLs.Add(new PEURLConfig("**PE|||boot32g64pen.iso", e.Size, e.DateTime));
                info.URLs.Add(new PEURLConfig("**ISOs|||boot32g64pen.iso", e.Size, e.DateTime));
            }
            else if (FailInformation.Instance.LocationTypeStr == ConstLabel.A2022oct &&
                     e.Name == ConstLabel.BOOT520LANG64)
            {
                info.URLs.Add(new PEURLConfig("**tools|||boot52g64pen.iso", e.Size, e.DateTime));
                info.URLs.Add(new PEURLConfig("**PE|||boot52g64pen.iso", e.Size, e.DateTime));
                info.URLs.Add(new PEURLConfig("**ISOs|||boot52g64pen.iso", e.Size, e.DateTime));

                info.URLs.Add(new PEURLConfig("**tools|||boot52g64pen.iso", e.Size, e.DateTime));
                info.URLs.Add(new PEURLConfig("**PE|||boot52g64pen.iso", e.Size, e.DateTime));
                info.URLs.Add(new PEURLConfig("**ISOs|||boot52g64pen.iso", e.Size, e.DateTime));
            }
            else if (FailInformation.Instance.LocationTypeStr == ConstLabel.A2022oct &&
                     e.Name == ConstLabel.BOOT520LANG)
            {
                info.URLs.Add(new PEURLConfig("**tools|||boot52gpen.iso", e.Size, e.DateTime));
                info.URLs.Add(new PEURLConfig("**PE|||boot52gpen.iso", e.Size, e.DateTime));
                info.URLs.Add(new PEURLConfig("**ISOs|||boot52gpen.iso", e.Size, e.DateTime));

                info.URLs.Add(new PEURLConfig("**tools|||boot52gpen.iso", e.Size, e.DateTime));
                info.URLs.Add(new PEURLConfig("**PE|||boot52gpen.iso", e.Size, e.DateTime));
                info.URLs.Add(new PEURLConfig("**ISOs|||boot52gpen.iso", e.Size, e.DateTime));
            }
            else if (FailInformation.Instance.LocationTypeStr == ConstLabel.A2022oct &&
                     e.Name == ConstLabel.BOOT320LANG)
            {
                info.URLs.Add(new PEURLConfig("**tools|||boot32gpen.iso", e.Size, e.DateTime));
                info.URLs.Add(new PEURLConfig("**PE|||boot32gpen.iso", e.Size, e.DateTime));
                info.URLs.Add(new PEURLConfig("**ISOs|||boot32gpen.iso", e.Size, e.DateTime));

                info.URLs.Add(new PEURLConfig("**tools|||boot32gpen.iso", e.Size, e.DateTime));
                info.URLs.Add(new PEURLConfig("**PE|||boot32gpen.iso", e.Size, e.DateTime));
                info.URLs.Add(new PEURLConfig("**ISOs|||boot32gpen.iso", e.Size, e.DateTime));
            }

            // Not part of the else chain: on the recovery location these six entries are added
            // even when a local file was found above.
            if (CPLocationConfigCollection.Instance.IsLocationType(LocationPageType.MainPageReco))
            {
                if (e.Name == ConstLabel.BOOT304LANG)
                {
                    info.URLs.Add(new PEURLConfig("**tools|||boot30gpen.iso", e.Size, e.DateTime));
                    info.URLs.Add(new PEURLConfig("**PE|||boot30gpen.iso", e.Size, e.DateTime));
                    info.URLs.Add(new PEURLConfig("**ISOs|||boot30gpen.iso", e.Size, e.DateTime));

                    info.URLs.Add(new PEURLConfig("**tools|||boot30gpen.iso", e.Size, e.DateTime));
                    info.URLs.Add(new PEURLConfig("**PE|||boot30gpen.iso", e.Size, e.DateTime));
                    info.URLs.Add(new PEURLConfig("**ISOs|||boot30gpen.iso", e.Size, e.DateTime));
                }
                else if (e.Name == ConstLabel.BOOT304LANG64)
                {
                    info.URLs.Add(new PEURLConfig("**tools|||boot30g64pen.iso", e.Size, e.DateTime));
                    info.URLs.Add(new PEURLConfig("**PE|||boot30g64pen.iso", e.Size, e.DateTime));
                    info.URLs.Add(new PEURLConfig("**ISOs|||boot30g64pen.iso", e.Size, e.DateTime));

                    info.URLs.Add(new PEURLConfig("**tools|||boot30g64pen.iso", e.Size, e.DateTime));
                    info.URLs.Add(new PEURLConfig("**PE|||boot30g64pen.iso", e.Size, e.DateTime));
                    info.URLs.Add(new PEURLConfig("**ISOs|||boot30g64pen.iso", e.Size, e.DateTime));
                }
                else if (e.Name == ConstLabel.BOOT320LANG)
                {
                    info.URLs.Add(new PEURLConfig("**tools|||boot32gpen.iso", e.Size, e.DateTime));
                    info.URLs.Add(new PEURLConfig("**PE|||boot32gpen.iso", e.Size, e.DateTime));
                    info.URLs.Add(new PEURLConfig("**ISOs|||boot32gpen.iso", e.Size, e.DateTime));

                    info.URLs.Add(new PEURLConfig("**tools|||boot32gpen.iso", e.Size, e.DateTime));
                    info.URLs.Add(new PEURLConfig("**PE|||boot32gpen.iso", e.Size, e.DateTime));
                    info.URLs.Add(new PEURLConfig("**ISOs|||boot32gpen.iso", e.Size, e.DateTime));
                }
                else if (e.Name == ConstLabel.BOOT320LANG64)
                {
                    info.URLs.Add(new PEURLConfig("**tools|||boot32g64pen.iso", e.Size, e.DateTime));
                    info.URLs.Add(new PEURLConfig("**PE|||boot32g64pen.iso", e.Size, e.DateTime));
                    info.URLs.Add(new PEURLConfig("**ISOs|||boot32g64pen.iso", e.Size, e.DateTime));

                    info.URLs.Add(new PEURLConfig("**tools|||boot32g64pen.iso", e.Size, e.DateTime));
                    info.URLs.Add(new PEURLConfig("**PE|||boot32g64pen.iso", e.Size, e.DateTime));
                    info.URLs.Add(new PEURLConfig("**ISOs|||boot32g64pen.iso", e.Size, e.DateTime));
                }
                else if (e.Name == ConstLabel.BOOT520LANG)
                {
                    info.URLs.Add(new PEURLConfig("**tools|||boot52gpen.iso", e.Size, e.DateTime));
                    info.URLs.Add(new PEURLConfig("**PE|||boot52gpen.iso", e.Size, e.DateTime));
                    info.URLs.Add(new PEURLConfig("**ISOs|||boot52gpen.iso", e.Size, e.DateTime));

                    info.URLs.Add(new PEURLConfig("**tools|||boot52gpen.iso", e.Size, e.DateTime));
                    info.URLs.Add(new PEURLConfig("**PE|||boot52gpen.iso", e.Size, e.DateTime));
                    info.URLs.Add(new PEURLConfig("**ISOs|||boot52gpen.iso", e.Size, e.DateTime));
                }
                else if (e.Name == ConstLabel.BOOT520LANG64)
                {
                    info.URLs.Add(new PEURLConfig("**tools|||boot52g64pen.iso", e.Size, e.DateTime));
                    info.URLs.Add(new PEURLConfig("**PE|||boot52g64pen.iso", e.Size, e.DateTime));
                    info.URLs.Add(new PEURLConfig("**ISOs|||boot52g64pen.iso", e.Size, e.DateTime));

                    info.URLs.Add(new PEURLConfig("**tools|||boot52g64pen.iso", e.Size, e.DateTime));
                    info.URLs.Add(new PEURLConfig("**PE|||boot52g64pen.iso", e.Size, e.DateTime));
                    info.URLs.Add(new PEURLConfig("**ISOs|||boot52g64pen.iso", e.Size, e.DateTime));
                }
            }

            // Saved after each config, so a run over N site entries writes the location file N
            // times, less those taking the early return; Current becomes 1 only on this path.
            PELocationConfig.Instance.NetConfigCollection.Add(info);
            PELocationConfig.Instance.Save();

            info.Current = 1;
            return info;
        }

        /// <summary>
        /// Only for a service version of at least MachConfigData.VerDedDrive. Replies are
        /// dispatched by e.Data like OnInternalCmdNotify; the wait of up to 5000 ms only decides
        /// which line is logged, and StopServer runs after either outcome.
        /// </summary>
        void WaitInstallInfo()
        {
            if (GlobalData.LocalMachineServiceVersion >= MachConfigData.VerDedDrive)
            {
                var watcher = GlobalData.Communicator.InternalCmd.Watch<BaseLibCommunicationInfo<string>>(e =>
                {
                    DebugLog.Instance.WriteLogLine("OnInternalCmdNotifyEvent   " + e.Data, LogType.Debug);
                    string cmd = e.Data;
                    DebugLog.Instance.WriteLogLine("cmd" + cmd, LogType.Debug);
                    switch (cmd)
                    {
                        case ConstLabel.SetPEConfig:
                            GlobalData.Communicator.MachManager.NotifyInternalCmd(BurnDownloader.PEconfig);
                            break;
                        case ConstLabel.SetPEISOResult:
                            GlobalData.Communicator.MachManager.SendNotifyString(UpdateHelp.GetPEDowning());
                            break;
                        case ConstLabel.DonotNeedDowmPE:
                            GlobalData.Communicator.MachManager.NotifyInternalCmd();
                            break;
                        default:
                            break;
                    }
                });
                if (watcher.Wait(5000))
                {
                    DebugLog.Instance.WriteLogLine("Get  Info From Install", LogType.Forever);

                }
                else
                {
                    DebugLog.Instance.WriteLogLine("Not Get Info From Install", LogType.Forever);

                }

                GlobalData.Communicator.MachManager.StopServer();

            }
        }

        void OnInstallCmdNotify(BaseLibCommunicationInfo<string> e)
        {
            // Same dispatch as OnBurnCmdNotify: it reads the shared
            // MACHINESYSTEMSTEP.InternalCmdString and ignores e.
            switch (MACHINESYSTEMSTEP.InternalCmdString)
            {
                case ConstLabel.SetPEConfig:
                    GlobalData.Communicator.MachManager.NotifyInternalCmd(BurnDownloader.PEconfig);
                    break;
                case ConstLabel.SetPEISOResult:
                    GlobalData.Communicator.MachManager.SendNotifyString(UpdateHelp.GetPEDowning());
                    break;
                case ConstLabel.DonotNeedDowmPE:
                    GlobalData.Communicator.MachManager.NotifyInternalCmd();
                    break;
                default:
                    break;
            }
        }

        void OnMsgBoxEventComplete(MsgType e)
        {
            LicenseMsgWaiting(e);
        }

        /// <summary>
        /// Dispatches on the command text in e.Data: SetPEConfig answers with
        /// BurnDownloader.PEconfig, SetPEISOResult with the PE download text, DonotNeedDowmPE with
        /// an empty notify; other commands are ignored.
        /// </summary>
        void OnInternalCmdNotify(BaseLibCommunicationInfo<string> e)
        {
            DebugLog.Instance.WriteLogLine("OnInternalCmdNotifyEvent   " + e.Data, LogType.Debug);
            string cmd = e.Data;
            DebugLog.Instance.WriteLogLine("cmd" + cmd, LogType.Debug);
            switch (cmd)
            {
                case ConstLabel.SetPEConfig:
                    GlobalData.Communicator.MachManager.NotifyInternalCmd(BurnDownloader.PEconfig);
                    break;
                case ConstLabel.SetPEISOResult:
                    GlobalData.Communicator.MachManager.SendNotifyString(UpdateHelp.GetPEDowning());
                    break;
                case ConstLabel.DonotNeedDowmPE:
                    GlobalData.Communicator.MachManager.NotifyInternalCmd();
                    break;
                default:
                    break;
            }
        }



        /// <summary>
        /// Same as OnMsgBoxEventComplete: both pass the result to LicenseMsgWaiting.
        /// </summary>
        void OnLicenseMsgComplete(MsgType e)
        {
            LicenseMsgWaiting(e);
        }

        /// <summary>
        /// Same steps as the match in ChangeRemoveBitLockerToValue, except that the panel is hidden
        /// last here.
        /// </summary>
        void RemoveBitLockerInPE()
        {
            SelectISOInfo = null;
            FailInformation.Instance.BurnNoReadyFinish(ErrorCode.UnSupportRemove, FailCommLevelType.UserCancel,
                BitLocker.Instance.PPNGuid);
            BitLocker.Instance.RemoveBitLockerInPE.Start();
            NoticeMainFrame(OperateType.SetHidePanel);
        }

        /// <summary>
        /// Like RemoveBitLockerInPE but reports ErrorCode.NotSuportNowPE and starts no task.
        /// </summary>
        void NotifyPENotSupported()
        {
            SelectISOInfo = null;
            FailInformation.Instance.BurnNoReadyFinish(ErrorCode.NotSuportNowPE, FailCommLevelType.UserCancel,
                BitLocker.Instance.PPNGuid);
            NoticeMainFrame(OperateType.SetHidePanel);
        }

        /// <summary>
        /// Clears the selection, starts the BitLocker window task, then hides the panel.
        /// </summary>
        void PopBitLockerWindow()
        {
            SelectISOInfo = null;
            BitLocker.Instance.PopBitLockerWinForm.Start();
            NoticeMainFrame(OperateType.SetHidePanel);
        }

        /// <summary>
        /// True only for items with no delete marked; Pending, Deleting and Finish all count as
        /// deleting.
        /// </summary>
        bool IsNotDeleting(ISOInfo e)
        {
            return e.DeleteMode == DeleteModeType.None;
        }

        /// <summary>
        /// An external disk other than the system disk.
        /// </summary>
        bool IsBurnDisk(DiskInfo e)
        {
            return e.Is_external && !e.Is_system_disk;
        }

        /// <summary>
        /// Runs on a thread-pool thread every 100 ms. Progress is taken from ProgressUIUnit only
        /// when the repair window reports TrackNodeProgress.TotalProgressValue, and any other value
        /// leaves it as it was; without a repair window PrgValue is set to 0. The global bar always
        /// gets PrgValue.
        /// </summary>
        void OnProgressTimerElapsed(object e, ElapsedEventArgs o)
        {
            if (null != InstallPEMessage.PERepairWin)
            {
                var prgInfo = InstallPEMessage.PERepairWin.PrgInfo;
                if (prgInfo == TrackNodeProgress.TotalProgressValue)
                {
                    Progress = ProgressUIUnit.Instance.GetValue(prgInfo);
                }
            }
            else
            {
                ProgressUIUnit.Instance.PrgValue = 0;
            }

            GlobalData.BarDisInfo.BarPercentStr = ProgressUIUnit.Instance.PrgValue;
            GlobalData.BarDisInfo.Update(ProgressUIUnit.Instance.PrgValue);

        }

        #endregion
    }
}
