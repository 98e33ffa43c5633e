/*
 * Base view model for a partition task dialog that moves through its confirm, executing, success
 * and failed views by setting ViewType, with each button command routed to a virtual handler that
 * derived tasks can override. Confirming switches to the executing view and calls
 * StartExecuteCurrentOperate; the task reports progress through SetTaskProgressValue,
 * SetAddTaskProgressValue or the Notify methods, and ends through ExecuteCompletedToLastOperation
 * or ExecuteWhenOperateFailed. Those two reach OnTaskFinished on the UI thread, which fills the
 * bar, waits, stops the cost timer, picks the success or failed view and sends an analytics event.
 * Each instance registers on the messenger when built and unregisters in DisposeResources, and its
 * opener learns that the dialog is done through DialogCallback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models.PartitionManagerBaseModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using WindowsPartitionManager.Common;
using WindowsPartitionManager.ViewModels;
using TS.MvvmLight.Command;
using TS.MvvmLight.Messaging;
using MessageBox = TSMessageBoxNamespace.TSMessageBox;
using TS.Language;
using TS.Common;
using System.IO;
using System.Windows.Interop;
using TS.Base;
using RegisterAndLog.Common;

namespace WindowsPartitionManager.Dialogs.PartitionManageTaskDialogs
{
    using Global = WindowsPartitionManager.Global.Global;

    /// <summary>
    /// The handlers, checks and hooks here are virtual so that each concrete task dialog can
    /// replace the steps it needs while keeping the shared view flow, progress bar, timing and
    /// analytics.
    /// </summary>
    public class PartitionManagerTaskVMBase : VMBase
    {
        /// <summary>
        /// Cleared in DisposeResources.
        /// </summary>
        private object attachedData;
        private DateTime costStartTime;
        /// <summary>
        /// Ticks every second once StartCostTimer runs; it raises Elapsed on a thread-pool thread,
        /// not the UI thread.
        /// </summary>
        private System.Timers.Timer costTimer;
        /// <summary>
        /// Rebuilt by each CheckDiskPartOccupyStates call that gets past its early exits: emptied
        /// first, then filled from a successful reply.
        /// </summary>
        private List<CheckPartOccupyVmemoryData> occupyVmemoryDatas;
        /// <summary>
        /// Not assigned in this class; it picks the analytics card in GASendSubmitEvent and the
        /// filter rule in CheckDiskPartOccupyStates, and while it is Unknown the occupancy check
        /// does nothing.
        /// </summary>
        protected PartitionManagerRequestCmdType partitionManagerRequestCmdType;
        private PartitionManagerViewType currentViewType;
        private double executeTaskProgress;

        /// <summary>
        /// Runs once for the type, before any instance exists, so the message token used in
        /// RegisterPartitionManagerMessage is set up first.
        /// </summary>
        static PartitionManagerTaskVMBase()
        {
            PartitionManagerMessages.Register();
        }

        public PartitionManagerTaskVMBase()
        {
            // The interval is 1000 ms, but the timer stays stopped until StartCostTimer.
            costTimer = new System.Timers.Timer(1000);
            costTimer.Elapsed += OnCostTimerElapsed;
            // Every instance listens on the message token from birth; DisposeResources must run to
            // remove it, or the messenger keeps delivering to it.
            RegisterPartitionManagerMessage();
        }

        #region Properties
        public PartitionManageGaContext PartitionManageGaContext { get; set; }
        /// <summary>
        /// Every set, even to the same value, goes through OnViewTypeChanged, which re-enables the
        /// close button and raises the change.
        /// </summary>
        public PartitionManagerViewType ViewType
        {
            get { return currentViewType; }
            set
            {
                currentViewType = value;
                OnViewTypeChanged(value);
            }
        }
        /// <summary>
        /// Set every second from the timer thread while running and finally by StopCostTimer; it
        /// raises no change notification.
        /// </summary>
        public TimeSpan CostTime { get; set; }
        public bool DialogResult { get; set; } = false;
        public bool IsEnabledCloseBtn { get; set; } = true;
        /// <summary>
        /// The bar value; SetTaskProgressValue keeps it between 0 and 100.
        /// </summary>
        public double ExecuteTaskProgress { get => executeTaskProgress; set { executeTaskProgress = value; RaisePropertyChanged(); } }
        #endregion

        #region Command implementation
        /// <summary>
        /// Each get builds a new DelegateCommand that calls the matching virtual handler.
        /// </summary>
        public DelegateCommand ExcuteCloseViewCommand
        {
            get { return new DelegateCommand(() => OnCloseView()); }
        }
        public DelegateCommand ExcuteOperateViewConfirmCommand
        {
            get { return new DelegateCommand(() => OnOperateViewConfirm()); }
        }
        public DelegateCommand ExcuteOperateViewCancelCommand
        {
            get { return new DelegateCommand(() => OnOperateViewCancel()); }
        }
        public DelegateCommand ExcuteConfirmViewConfirmCommand
        {
            get { return new DelegateCommand(() => OnConfirmViewConfirm()); }
        }
        public DelegateCommand ExcuteConfirmViewCancelCommand
        {
            get { return new DelegateCommand(() => OnConfirmViewCancel()); }
        }
        public DelegateCommand ExcuteMiniSizeViewCommand
        {
            get { return new DelegateCommand(() => OnMiniSizeView()); }
        }
        public DelegateCommand ExcuteSuccessViewCompleteCommand
        {
            get { return new DelegateCommand(() => OnSuccessViewComplete()); }
        }
        public DelegateCommand ExcuteFailedViewRetryCommand
        {
            get { return new DelegateCommand(() => OnFailedViewRetry()); }
        }
        public DelegateCommand ExcuteFailedViewContactCommand
        {
            get { return new DelegateCommand(() => OnFailedViewContact()); }
        }
        /// <summary>
        /// Clears the selection of this task's partition in the main window and task list and
        /// highlights its task, then tells the opener; when OldOrderResultUniqueId is empty the
        /// task list messages use UniqueId instead. Any exception from the messages is swallowed,
        /// so DialogCallback still runs.
        /// </summary>
        protected virtual void OnCloseView()
        {
            if (PartitionManageGaContext != null)
            {
                try
                {
                    // mainwindow中选中分区为未选中
                    Messenger.Default.Send("set_main_task_selected_partition_info",
                        new BaseLibCommunicationNoInfo(PartitionManageGaContext.UniqueId)
                            .AddId(BaseLibCommunicationInfoIdConst.DialogCallBack));
                    // tasklistbar选中分区为未选中
                    Messenger.Default.Send("set_tasklist_task_selected_partition_info",
                        new BaseLibCommunicationNoInfo(PartitionManageGaContext.OldOrderResultUniqueId == "" ? PartitionManageGaContext.UniqueId : PartitionManageGaContext.OldOrderResultUniqueId)
                            .AddId(BaseLibCommunicationInfoIdConst.DialogCallBack));
                    // 任务分区为高亮状态
                    Messenger.Default.Send("set_tasklist_task_highlighted_by_close_view",
                        new BaseLibCommunicationNoInfo(PartitionManageGaContext.OldOrderResultUniqueId == "" ? PartitionManageGaContext.UniqueId : PartitionManageGaContext.OldOrderResultUniqueId)
                            .AddId(BaseLibCommunicationInfoIdConst.TaskList));
                }
                catch { }
            }
            if (DialogCallback != null)
                DialogCallback(this);
        }
        protected virtual void OnOperateViewConfirm()
        {
            // ViewType is set before StartExecuteCurrentOperate because the setter re-enables the
            // close button and the start step disables it; in the other order the button would
            // stay enabled while running.
            ViewType = PartitionManagerViewType.Excuting;
            StartExecuteCurrentOperate();
        }
        protected virtual void OnOperateViewCancel()
        {
            if (DialogCallback != null)
                DialogCallback(this);
        }
        protected virtual void OnConfirmViewConfirm()
        {
            ViewType = PartitionManagerViewType.Excuting;
            // Unlike the operate view's confirm, this path also sends the analytics run event
            // before starting.
            GASendExecuteIfNeeded();
            StartExecuteCurrentOperate();
        }
        protected virtual void OnConfirmViewCancel()
        {
            if (DialogCallback != null)
                DialogCallback(this);
        }
        protected virtual void OnMiniSizeView()
        {
            Messenger.Default.Send("minisize_change");
        }
        protected virtual void OnSuccessViewComplete()
        {
            // Seven after-processing choices hand control to App.ProcessWindowCloseEvent and
            // return without calling DialogCallback; any other or empty setting just closes the
            // dialog.
            if (!string.IsNullOrEmpty(Settings.Default.PartitionManageAfterProcessing))
            {
                var type = Settings.Default.PartitionManageAfterProcessing;
                if (type == PartitionManagerAfterProcess.CloseProgramCloseComputer ||
                    type == PartitionManagerAfterProcess.CloseProgramCloseMonitor ||
                    type == PartitionManagerAfterProcess.CloseProgramDormant ||
                    type == PartitionManagerAfterProcess.CloseProgramExitProgram ||
                    type == PartitionManagerAfterProcess.CloseProgramHibernationComputer ||
                    type == PartitionManagerAfterProcess.CloseProgramRebootComputer ||
                    type == PartitionManagerAfterProcess.CloseProgramRebootComputerPE)
                {
                    App.ProcessWindowCloseEvent(null);
                    return;
                }
            }
            if (DialogCallback != null)
                DialogCallback(this);
        }
        protected virtual void OnFailedViewRetry()
        {
            ViewType = PartitionManagerViewType.Excuting;
            StartExecuteCurrentOperate();
        }
        protected virtual void OnFailedViewContact()
        {
            // Only the log.txt in the global log folder is sent, and only when it exists;
            // otherwise the button does nothing.
            var path = Path.Combine(Global.LogFolder, "log.txt");
            if (File.Exists(path))
            {
                Import(path);
            }
        }

        #endregion
        #region Methods
        /// <summary>
        /// Each message on the token is cast to BaseLibCommunicationInfo&lt;string&gt;, so another
        /// message type there would throw; the handler returns null as the reply.
        /// </summary>
        protected virtual void RegisterPartitionManagerMessage() { Messenger.Default.Register(this, PartitionManagerMessages.PartitionManagerMessageToken, m => { OnPartitionManagerMessage((BaseLibCommunicationInfo<string>)m); return null; }); }

        protected virtual void UnregisterPartitionManagerMessage() { Messenger.Default.Unregister(this, PartitionManagerMessages.PartitionManagerMessageToken); }

        /// <summary>
        /// Base step only locks the close button; derived tasks add the real work and are expected
        /// to end through ExecuteCompletedToLastOperation or ExecuteWhenOperateFailed.
        /// </summary>
        protected virtual void StartExecuteCurrentOperate()
        {
            IsEnabledCloseBtn = false;
        }
        /// <summary>
        /// 当视图类型发送改变时
        /// </summary>
        /// <param name="viewType"></param>
        protected virtual void OnViewTypeChanged(PartitionManagerViewType viewType)
        {
            IsEnabledCloseBtn = true;
            RaisePropertyChanged(nameof(ViewType));
        }

        /// <summary>
        /// Empty hook for messages on the task token; derived tasks override it.
        /// </summary>
        protected virtual void OnPartitionManagerMessage(BaseLibCommunicationInfo<string> obj)
        {
        }

        /// <summary>
        /// Runs synchronously on the UI dispatcher and does nothing when no Application exists.
        /// Values are clamped: 120 shows as 100 and -5 as 0. Every update also flashes the taskbar
        /// if the dialog is minimized.
        /// </summary>
        public void SetTaskProgressValue(int pro_value, bool is_max = false)
        {
            if (Application.Current == null)
                return;
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (is_max)
                {
                    // When is_max is set the target is scaled to 99% and ignored if it would move
                    // the bar back below its current rounded value, so it can only hold or advance
                    // it; e.g. 50 becomes 50 (49.5 rounded to even) and is dropped if the bar
                    // already shows 60.
                    pro_value = (int)Math.Round(pro_value * 0.99);
                    if (pro_value < (int)Math.Round(ExecuteTaskProgress))
                        return;
                }
                StartTaskbarFlashingIfMinimized();
                if (pro_value >= 0 && pro_value <= 100)
                {
                    ExecuteTaskProgress = pro_value;
                }
                else if (pro_value > 100)
                    ExecuteTaskProgress = 100;
                else
                    ExecuteTaskProgress = 0;
            });
        }
        /// <summary>
        /// Adds to the current value, scales the sum to 99% and drops it if that would move the bar
        /// back; e.g. 40 + 10 gives 49.5, rounded to 50, while 60 + 1 gives 60.39, rounded to 60,
        /// so the bar stays at 60. There is no clamp here.
        /// </summary>
        public void SetAddTaskProgressValue(double add_value)
        {
            if (Application.Current == null)
                return;
            Application.Current.Dispatcher.Invoke(() =>
            {
                var pro_value = ExecuteTaskProgress + add_value;
                pro_value = (int)Math.Round(pro_value * 0.99);
                if (pro_value < (int)Math.Round(ExecuteTaskProgress))
                    return;
                ExecuteTaskProgress = pro_value;
            });
        }

        /// <summary>
        /// Base answer is 0; derived tasks may override it.
        /// </summary>
        protected virtual double GetTaskProgressValue()
        {
            return 0;
        }
        /// <summary>
        /// 重置任务进度值
        /// </summary>
        public void ReTaskProgressValue()
        {
            // is_max is false, so the no-backward check is skipped and the bar really drops to 0.
            SetTaskProgressValue(0);
        }
        /// <summary>
        /// The bar is set to 100 at once, then a background wait of 1 s, or 7 s when is_wait,
        /// passes before the result view shows. is_wait also picks DelayClearData over ClearData on
        /// the partition handle.
        /// </summary>
        protected virtual void OnTaskFinished(WindowsPartitionManager.Helper.ErrorCode errorCode, bool is_wait = false)
        {
            int time = 1000;
            if (is_wait)
            {
                time = 7000;
                Global.GetInstance().GetPartitionManageHandle().DelayClearData();
            }
            else
                Global.GetInstance().GetPartitionManageHandle().ClearData();
            SetTaskProgressValue(100);
            // The continuation is bound to the synchronization context current at this call, so
            // this method must be entered on the UI thread; RunOnUiThread in the completion
            // methods ensures that.
            Task.Factory.StartNew(() =>
            {
                Thread.Sleep(time);
                return;
            }).ContinueWith((t2) =>
            {
                StopCostTimer();
                // Only ErrorCode.Success leads to the success view; any other code leads to the
                // failed view.
                ViewType = errorCode == ErrorCode.Success ? PartitionManagerViewType.Success : PartitionManagerViewType.Failed;
                StopTaskbarFlashing();
                // Must follow the ViewType change, since GASendSubmitEvent reads ViewType to
                // choose a success or failed card.
                GASendSubmitEvent();
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
        protected virtual void StartCostTimer()
        {
            // The start time is what both the timer ticks and StopCostTimer measure from.
            costStartTime = DateTime.Now;
            costTimer.Start();
        }
        protected virtual void StopCostTimer()
        {
            // Also records the final CostTime, so a call without a prior StartCostTimer measures
            // from the default start time.
            costTimer.Stop();
            var end = DateTime.Now;
            CostTime = end - costStartTime;
        }
        private void OnCostTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            CostTime = DateTime.Now - costStartTime;
        }
        /// <summary>
        /// Unregisters from the messenger, drops the attached data and stops the timer; call it
        /// when the dialog closes.
        /// </summary>
        protected virtual void DisposeResources()
        {
            UnregisterPartitionManagerMessage();
            attachedData = null;
            StopCostTimer();
        }
        /// <summary>
        /// Returns true whether or not Global.Register is set.
        /// </summary>
        protected virtual bool CheckRegister()
        {
            if (Global.Register)
                return true;
            return true;
        }

        /// <summary>
        /// 刷新磁盘分区占用信息
        /// </summary>
        /// <param name="is_check">是否检查信息</param>
        /// <param name="is_tip_vmemory">是否打开虚拟内存提示窗口</param>
        public void CheckDiskPartOccupyStates(bool is_check = false, bool is_tip_vmemory = false, string disk_id = "", List<CheckPartOccupyVmemoryData> check_datas = null)
        {
            // Fast partition mode skips the check entirely, leaving occupyVmemoryDatas as it was.
            if (Global.FastPartitionMode)
                return;
            if (PartitionManageGaContext == null || partitionManagerRequestCmdType == PartitionManagerRequestCmdType.Unknown)
                return;
            // Emptied before the request, so a failed or unchecked reply leaves an empty list
            // rather than old data.
            occupyVmemoryDatas = new List<CheckPartOccupyVmemoryData>();
            // A synchronous request carrying this task's disk, letter, id and command type, plus
            // the caller's flags, disk id and partition list as parameters.
            var res = Messenger.Default.SendSync<PartitionManagerCheckPartOccupyModels, PartitionManagerCheckPartOccupyReceiveData>("check_disk_part_occupy_states",
                             new BaseLibCommunicationSendInfo<PartitionManagerCheckPartOccupyModels>(new PartitionManagerCheckPartOccupyModels()
                             {
                                 DiskId = PartitionManageGaContext.DiskId,
                                 DriveLetter = PartitionManageGaContext.DriveLetter,
                                 UniqueId = PartitionManageGaContext.UniqueId,
                                 CanRequestData = true,
                                 PartitionManagerRequestCmdType = partitionManagerRequestCmdType,
                                 VMemoryLeftCalculationRuleType = Global.VMemoryLeftCalculationRuleType,
                                 RecoveryPartitionFileSystem = PartitionManageGaContext.RecoveryPartitionFileSystem,
                                 IsPE = PartitionManageGaContext.IsPE
                             }).AddId(BaseLibCommunicationInfoIdConst.PartitionManage)
                             .AddPara(BaseLibCommunicationInfoIdConst.IsCheck, is_check)
                             .AddPara(BaseLibCommunicationInfoIdConst.IsTipVmemory, is_tip_vmemory)
                             .AddPara(BaseLibCommunicationInfoIdConst.DiskId, disk_id)
                             .AddPara(BaseLibCommunicationInfoIdConst.CheckPartIds, check_datas));

            if (res != null && res.Msg != null && res.Msg.CheckStatus == true)
            {
                var receive_data = res.Msg;
                // For merge, distribute, split, transfer and format, or when
                // RecoveryPartitionFileSystem is set, entries with IsUsedVmemoryBtn are dropped;
                // for any other command every entry is kept.
                occupyVmemoryDatas = receive_data.OccupyExcdata.Where(e => { if (partitionManagerRequestCmdType == PartitionManagerRequestCmdType.MergePartitionNew || partitionManagerRequestCmdType == PartitionManagerRequestCmdType.PartitionDistribute || partitionManagerRequestCmdType == PartitionManagerRequestCmdType.SplitPartition || partitionManagerRequestCmdType == PartitionManagerRequestCmdType.PartitionTransfer || partitionManagerRequestCmdType == PartitionManagerRequestCmdType.FormatPartition || PartitionManageGaContext.RecoveryPartitionFileSystem) return !e.IsUsedVmemoryBtn; else return true; }).ToList();
            }
        }

        /// <summary>
        /// 检查类型
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public virtual bool CheckIsNeedCheckOccupy(PartitionType type)
        {
            // Every partition type except Recovery needs the occupancy check.
            if (type != PartitionType.Recovery)
                return true;
            return false;
        }
        /// <summary>
        /// 去除bitlocker加密
        /// </summary>
        /// <param name="partitionInfos"></param>
        /// <returns></returns>
        public bool BitlockerRemove(List<PartitionInfo> partitionInfos)
        {
            // When BitLocker handling is not required, the task may go on.
            if (!Global.HandleBitlockerPartitionModeIsRequired)
                return true;
            // Picks the first mounted primary partition on an MBR disk; a partition whose owner
            // disk is null is skipped.
            var partition = partitionInfos.FirstOrDefault(e => !string.IsNullOrEmpty(e.Mount_point)
            && e.OwerDisk?.Dpt_type == PartitionTableType.MBR && e.Partition_type == PartitionType.Primary);
            if (partition == null)
                return true;
            // Once the removal dialog is shown the method returns false whatever its outcome, so
            // the caller does not go on with the task.
            ManageBitLocker(partition);
            return false;
        }

        /// <summary>
        /// 检查系统盘钳制
        /// </summary>
        /// <param name="partitionInfos"></param>
        /// <returns></returns>
        public bool CheckCapicyLimit(List<PartitionInfo> partitionInfos)
        {
            // Looks for the partition mounted as C, ignoring case; with none the check passes.
            var part = partitionInfos.FirstOrDefault(c => string.Equals(c.Mount_point, "C", StringComparison.OrdinalIgnoreCase));
            if (part != null)
            {
                // The limit is 50 × 1024 × 1024 × 1024 = 53,687,091,200; the int product
                // 52,428,800 still fits before the double factor, so nothing overflows. Above the
                // limit an error box is shown and false stops the task.
                if (part.Used_size > 50 * 1024 * 1024 * (double)1024)
                {
                    MessageBox.Show(Language.Translate("PartitionManage_CommonMessageDetail81") + "(> 50 GB)", Language.Translate("TitleError"), MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

            }
            return true;
        }
        protected virtual Window GetTaskbarFlashWindow()
        {
            // Without an application or main window there is nothing to flash.
            if (Application.Current == null || Application.Current.MainWindow == null)
                return null;
            var listWindow = Application.Current.Windows.OfType<Window>().ToList();
            // A window whose DataContext is this view model wins; otherwise the first window whose
            // root content has it as DataContext is used.
            var findWin = listWindow.FirstOrDefault(IsTaskWindow);
            if (findWin != null)
                return findWin;
            return listWindow.FirstOrDefault(IsTaskContentWindow);
        }
        private bool IsTaskWindow(Window e)
        {
            return e.DataContext == this;
        }
        private bool IsTaskContentWindow(Window e)
        {
            var content = e.Content as FrameworkElement;
            return content != null && content.DataContext == this;
        }
        protected virtual void StartTaskbarFlashingIfMinimized()
        {
            if (Application.Current == null || Application.Current.MainWindow == null)
                return;
            var win = GetTaskbarFlashWindow();
            if (win != null && win.WindowState == WindowState.Minimized)
            {
                // Flashes only a minimized window, so an open dialog is not disturbed.
                win.Flash(10);
            }
        }
        protected virtual void StopTaskbarFlashing()
        {
            if (Application.Current == null || Application.Current.MainWindow == null)
                return;
            var win = GetTaskbarFlashWindow();
            if (win != null)
            {
                // Stops flashing through the window's native handle; it runs whether or not the
                // window was flashing.
                RegisterAndLog.Common.WindowAPI.StopFlashHwnd(new WindowInteropHelper(win).Handle);
            }
        }

        /// <summary>
        /// ga操作——发送执行事件
        /// </summary>
        public void GASendExecuteIfNeeded()
        {
            // The base label is null, so no run event is sent unless a derived task supplies a
            // label.
            var labelMessage = GetPartitionManageBuyFeatureLabel();
            if (string.IsNullOrEmpty(labelMessage))
                return;
            if (PartitionManageGaContext == null)
                return;
            GAHelper.Instance.SendEvent("partition_manage_run", "label", labelMessage, PartitionManageGaContext.EntrySource);
        }

        protected virtual string GetPartitionManageBuyFeatureLabel()
        {
            return null;
        }
        /// <summary>
        /// ga操作——发送执行完成事件
        /// </summary>
        protected void GASendSubmitEvent()
        {
            var labelMessage = GetPartitionManageBuyFeatureLabel();
            // Sends only when Global.Version contains WinPE and fast partition mode is off.
            if (!Global.Version.Contains("WinPE") || Global.FastPartitionMode)
                return;
            if (PartitionManageGaContext == null)
                return;
            var partitionManageGaContext = PartitionManageGaContext;
            var gaManager = GAHelper.Instance;
            if (ViewType == PartitionManagerViewType.Success)
            {
                // The card starts as the generic name and is replaced by the one matching the
                // command type; each command matches at most one test.
                var card = "partition_manage_success";
                List<string> shareparent = new List<string>() { "product_cover_share" };
                if (partitionManagerRequestCmdType == PartitionManagerRequestCmdType.DeletePartition)
                    card = "partition_manage_delete_success";
                if (partitionManagerRequestCmdType == PartitionManagerRequestCmdType.PartitionDeleteAndExtended)
                    card = "partition_manage_delete_and_extend_success";
                if (partitionManagerRequestCmdType == PartitionManagerRequestCmdType.FormatPartition)
                    card = "partition_manage_format_success";
                if (partitionManagerRequestCmdType == PartitionManagerRequestCmdType.ChangeLetter)
                    card = "partition_manage_changeletter_success";
                if (partitionManagerRequestCmdType == PartitionManagerRequestCmdType.MergePartitionNew)
                    card = "partition_manage_merge_success";
                if (partitionManagerRequestCmdType == PartitionManagerRequestCmdType.PartitionDistribute)
                    card = "partition_manage_distribute_success";
                if (partitionManagerRequestCmdType == PartitionManagerRequestCmdType.SplitPartition)
                    card = "partition_manage_split_success";
                if (partitionManagerRequestCmdType == PartitionManagerRequestCmdType.PartitionTransfer)
                    card = "partition_manage_transfer_success";
                if (partitionManagerRequestCmdType == PartitionManagerRequestCmdType.PartitionDriveTypeChange)
                    card = "partition_manage_drivetypechange_success";
                if (partitionManagerRequestCmdType == PartitionManagerRequestCmdType.PartitionDriveAllTypeChange)
                    card = "partition_manage_driveall_type_success";
                if (partitionManagerRequestCmdType == PartitionManagerRequestCmdType.PartitionDriveAllAssign)
                    card = "partition_manage_driveall_assign_success";
                if (partitionManagerRequestCmdType == PartitionManagerRequestCmdType.PartitionDriveAllTypeSwap)
                    card = "partition_manage_driveall_type_swap_success";
                if (partitionManagerRequestCmdType == PartitionManagerRequestCmdType.PartitionIdentifierChange)
                    card = "partition_manage_identifier_change_success";
                if (partitionManagerRequestCmdType == PartitionManagerRequestCmdType.PartitionPartitionStyleChange)
                    card = "partition_manage_partition_style_change_success";
                if (partitionManagerRequestCmdType == PartitionManagerRequestCmdType.PartitionBreakMirror)
                    card = "partition_manage_breakmirror_success";
                if (partitionManagerRequestCmdType == PartitionManagerRequestCmdType.CreatePartition)
                {
                    card = "partition_manage_create_success";
                    // Creating a partition adds a second share parent to the event.
                    shareparent.Add("common_product_share");
                }
                // The event label is the card, a _pe or _windows suffix, a bar and the feature
                // label; a null label adds nothing after the bar.
                if (partitionManageGaContext.IsPE)
                    gaManager.SendEvent("partition_manage", "label", card + "_pe|" + labelMessage, partitionManageGaContext.EntrySource, shareparent);
                else
                    gaManager.SendEvent("partition_manage", "label", card + "_windows|" + labelMessage, partitionManageGaContext.EntrySource, shareparent);
            }
            else
            {
                // The failed branch picks its card the same way but always sends the single
                // product_cover_share parent.
                var card = "partition_manage_failed";
                if (partitionManagerRequestCmdType == PartitionManagerRequestCmdType.DeletePartition)
                    card = "partition_manage_delete_failed";
                if (partitionManagerRequestCmdType == PartitionManagerRequestCmdType.PartitionDeleteAndExtended)
                    card = "partition_manage_delete_and_extend_failed";
                if (partitionManagerRequestCmdType == PartitionManagerRequestCmdType.FormatPartition)
                    card = "partition_manage_format_failed";
                if (partitionManagerRequestCmdType == PartitionManagerRequestCmdType.ChangeLetter)
                    card = "partition_manage_changeletter_failed";
                if (partitionManagerRequestCmdType == PartitionManagerRequestCmdType.MergePartitionNew)
                    card = "partition_manage_merge_failed";
                if (partitionManagerRequestCmdType == PartitionManagerRequestCmdType.PartitionDistribute)
                    card = "partition_manage_distribute_failed";
                if (partitionManagerRequestCmdType == PartitionManagerRequestCmdType.SplitPartition)
                    card = "partition_manage_split_failed";
                if (partitionManagerRequestCmdType == PartitionManagerRequestCmdType.PartitionTransfer)
                    card = "partition_manage_transfer_failed";
                if (partitionManagerRequestCmdType == PartitionManagerRequestCmdType.PartitionDriveTypeChange)
                    card = "partition_manage_drivetypechange_failed";
                if (partitionManagerRequestCmdType == PartitionManagerRequestCmdType.PartitionDriveAllTypeChange)
                    card = "partition_manage_driveall_type_failed";
                if (partitionManagerRequestCmdType == PartitionManagerRequestCmdType.PartitionDriveAllAssign)
                    card = "partition_manage_driveall_assign_failed";
                if (partitionManagerRequestCmdType == PartitionManagerRequestCmdType.PartitionDriveAllTypeSwap)
                    card = "partition_manage_driveall_type_swap_failed";
                if (partitionManagerRequestCmdType == PartitionManagerRequestCmdType.PartitionIdentifierChange)
                    card = "partition_manage_identifier_change_failed";
                if (partitionManagerRequestCmdType == PartitionManagerRequestCmdType.PartitionPartitionStyleChange)
                    card = "partition_manage_partition_style_change_failed";
                if (partitionManagerRequestCmdType == PartitionManagerRequestCmdType.PartitionBreakMirror)
                    card = "partition_manage_breakmirror_failed";
                if (partitionManagerRequestCmdType == PartitionManagerRequestCmdType.CreatePartition)
                    card = "partition_manage_create_failed";
                if (partitionManageGaContext.IsPE)
                    gaManager.SendEvent("partition_manage", "label", card + "_pe|" + labelMessage, partitionManageGaContext.EntrySource, new List<string>() { "product_cover_share" });
                else
                    gaManager.SendEvent("partition_manage", "label", card + "_windows|" + labelMessage, partitionManageGaContext.EntrySource, new List<string>() { "product_cover_share" });
            }
        }

        #endregion

        #region Members the task dialogs share
        /// <summary>
        /// Backing field for OperateMessage.
        /// </summary>
        private string operateMessage;

        /// <summary>
        /// Told when the dialog is done with (closed, cancelled or finished); its opener closes the
        /// window here.
        /// </summary>
        public Action<PartitionManagerTaskVMBase> DialogCallback { get; set; }

        /// <summary>
        /// The text the dialog shows about the running step or the result.
        /// </summary>
        public string OperateMessage
        {
            get { return operateMessage; }
            set { operateMessage = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// The size of the dialog window; set before the view model becomes its DataContext.
        /// </summary>
        public Size WindowSize { get; set; } = new Size(640, 420);

        /// <summary>
        /// The part of the dialog shown now, and the one that asks for confirmation.
        /// </summary>
        public object CurrentViewModel { get; set; }
        /// <summary>
        /// Plain properties with no change notification; this class only stores them.
        /// </summary>
        public object ConfirmViewModel { get; set; }

        /// <summary>
        /// Sends the log file to support (the contact button of the failed view).
        /// </summary>
        protected void Import(string path)
        {
            // Uploads the file at path through the log helper as a BugSplat-type collection.
            LoggerHelper.UploadLogZip(CollectType.BugSplatUp, path);
        }

        /// <summary>
        /// Opens the BitLocker removal dialog for the partition before the task may go on.
        /// </summary>
        protected virtual void ManageBitLocker(PartitionInfo partition)
        {
            // Opens the dialog for this one partition, then logs whether decryption succeeded and
            // whether the user closed it.
            BitlockerRemoveVM removal = DialogHelper.ShowBitlockerRemoveDialog(new List<PartitionInfo> { partition });
            _logger.Info("BitLocker removal of {0}: removed {1}, closed by the user {2}", partition.Mount_point, removal.IsDecyptSuccess, removal.ClosedByUser);
        }

        /// <summary>
        /// Shows the page of the task: the confirmation or the progress.
        /// </summary>
        protected void GoToPageIndex(PartitionManagePageType page)
        {
            // Only the confirm page maps to the confirm view; every other page value maps to the
            // executing view.
            ViewType = page == PartitionManagePageType.OperateConfirm_Page ? PartitionManagerViewType.Confirm : PartitionManagerViewType.Excuting;
        }

        /// <summary>
        /// Sets the bar without the is_max scaling and the message text together.
        /// </summary>
        protected void NotifyProgressViewStatus(int progress, string text)
        {
            SetTaskProgressValue(progress);
            OperateMessage = text;
        }

        protected void NotifyProgressViewInfoLog(double progress, double speed, string text, LogStatus status)
        {
            // The progress is cast to int for the bar, so 45.9 shows as 45, while the log keeps
            // the full value.
            _logger.Info("{0} {1}% {2}", status, progress, text);
            SetTaskProgressValue((int)progress);
            OperateMessage = text;
        }

        /// <summary>
        /// The task succeeded: the success view follows.
        /// </summary>
        protected void ExecuteCompletedToLastOperation()
        {
            // Passes ErrorCode.None to OnTaskFinished on the UI thread, with a 1 s wait before the
            // result view.
            RunOnUiThread(() => OnTaskFinished(ErrorCode.None));
        }

        /// <summary>
        /// The task failed: the reason is shown and the failed view follows.
        /// </summary>
        protected void ExecuteWhenOperateFailed(bool isCancelled, bool isWait, string reason)
        {
            _logger.Info("Task failed (cancelled: {0}): {1}", isCancelled, reason);
            // The reason is shown as the message before the failed view appears; a cancel maps to
            // ErrorCode.Stop, any other failure to Failed_Unkonow.
            OperateMessage = reason;
            RunOnUiThread(() => OnTaskFinished(isCancelled ? ErrorCode.Stop : ErrorCode.Failed_Unkonow, isWait));
        }

        /// <summary>
        /// OnTaskFinished needs the window's thread; replies of the back ends come on others.
        /// </summary>
        protected static void RunOnUiThread(Action action)
        {
            // Runs the action inline when no application exists or the caller is already on the UI
            // thread; otherwise Invoke blocks the caller until the action has run there.
            if (Application.Current != null && !Application.Current.Dispatcher.CheckAccess())
                Application.Current.Dispatcher.Invoke(action);
            else
                action();
        }
        #endregion
    }
}
