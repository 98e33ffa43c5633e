/*
 * Drives the page that repairs the file system of partitions the user picks, moving through
 * picking, confirmation, running, end and failure views held in ViewType. OnPageLoaded copies the
 * app's disk list into DiskInfoCollection, pre-picks a handed-in partition and subscribes
 * OnCommunicationReceived, which OnPageUnLoaded removes again. From the confirmation, StartRepair
 * sends one repair request per disk on a background task while a second task reports a locally
 * counted progress. The end result goes through RepairInspectProgressCommunication_WeekUp to a
 * dialog or a jump to the end view. From the end view, ViewSwitchInfoCommunication_Received
 * returns to the main page or asks to continue with the repaired partition, requesting the parent
 * process to close if no answer comes within 15 seconds.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using TS.MvvmLight.Command;
using WindowsPartitionManager.Controls;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Models.RepairOemPointModels;
using static WindowsPartitionManager.Models.RepairOemPointModels.CommunicationClientNotice;
using static WindowsPartitionManager.Models.RepairOemPointModels.CommunicationClientRequest;

namespace WindowsPartitionManager.ViewModels
{
    public class RepairPartitionVM : PageVMBase
    {
        #region Property

        #region DelegateCommand

        /// <summary>
        /// Each read of these properties builds a new command; the lambda reads ViewType when it
        /// runs, not when the command is built, so the step taken follows the view shown at click
        /// time.
        /// </summary>
        public DelegateCommand ExecuteGoTo => new DelegateCommand(() => { OnGoToNextView(ViewType); });

        public DelegateCommand ExecuteBack => new DelegateCommand(() => { OnGoToPrevView(ViewType); });

        /// <summary>
        /// Routes list selection changes to OnExecutePartitionSelectionChanged, which keeps
        /// IsSelected and IsForceSelected on the PartitionInfo items in step with the list.
        /// </summary>
        public DelegateCommand<SelectionChangedEventArgs> ExecutePartitionSelectionChanged =>
            new DelegateCommand<SelectionChangedEventArgs>(OnExecutePartitionSelectionChanged);

        public DelegateCommand<DiskInfo> ExecuteToggleDiskSelection => new DelegateCommand<DiskInfo>(OnExecuteToggleDiskSelection);

        #endregion

        /// <summary>
        /// 视图类型
        /// </summary>
        public RepairErrorPartitionViewType ViewType { get; set; } = RepairErrorPartitionViewType.None;

        /// <summary>
        /// 磁盘分区集合
        /// </summary>
        public ObservableCollection<DiskInfo> DiskInfoCollection { get; set; } = new ObservableCollection<DiskInfo>();


        /// <summary>
        /// 失败原因
        /// </summary>
        public ErrorCode FailReslut { get; set; } = ErrorCode.Success;

        /// <summary>
        /// 是否修复成功
        /// </summary>
        public bool IsRepairSuccess { get; set; } = true;

        /// <summary>
        /// 是否需要输入 y
        /// </summary>
        public bool IsNeedInputY { get; set; } = true;

        /// <summary>
        /// Progress is a fraction from 0 to 1, set by StartRepair and by progress notices handled
        /// in OnCommunicationReceived.
        /// </summary>
        public double Progress { get; set; } = 0.0;

        /// <summary>
        /// Shown on the failure view; filled from the error code or the view-switch message, with a
        /// language-string fallback when those are empty.
        /// </summary>
        public string RepairFailureText { get; set; } = string.Empty;

        #endregion

        #region Method

        public RepairPartitionVM()
        {
            
        }

        /// <summary>
        /// Lists the disks as last read (read now when none was yet) and opens the picking of the
        /// partitions to repair, with the partition the repair menu handed in picked.
        /// </summary>
        protected override void OnPageLoaded()
        {
            HardwareHelper.ReadDisksIfNone();
            // Cleared first so that loading the page again does not add the same disks twice.
            DiskInfoCollection.Clear();
            foreach (DiskInfo disk in App.DiskInfoCollection.Disks)
            {
                DiskInfoCollection.Add(disk);
            }
            // Matches the handed-in partition by Uuid across all disks; when CurrentPartition is
            // null the predicate is false for every partition, so handedIn is null and nothing is
            // pre-picked.
            PartitionInfo handedIn = DiskInfoCollection.SelectMany(d => d.Partitions).FirstOrDefault(p => CurrentPartition != null && p.Uuid == CurrentPartition.Uuid);
            if (handedIn != null)
            {
                // MakeForceSelectedPartition(false, false) is called before the flag is set, as
                // everywhere this class force-selects a partition.
                handedIn.Mount_point.MakeForceSelectedPartition(false, false);
                handedIn.IsForceSelected = true;
            }
            // Cleared so a later load does not pick the same partition again.
            CurrentPartition = null;
            // Only a view of None is reset to picking; any other view kept on this instance is
            // shown again as it was.
            if (ViewType == RepairErrorPartitionViewType.None)
            {
                ViewType = RepairErrorPartitionViewType.SelectDevice;
            }
            // Each load must be paired with an unload, otherwise the handler would be attached
            // more than once and every notice handled twice.
            CommunicationClient.Instance.Received += OnCommunicationReceived;
        }

        protected override void OnPageUnLoaded()
        {
            CommunicationClient.Instance.Received -= OnCommunicationReceived;
        }

        protected override void OnUpdateDiskInfo()
        {
            // 这里检测界面展示的分区是否被删除
            // 如果该界面是 SelectDevice 那么 这时候 这里保存下来的信息 如果判断出来该值不再了
            // 会跳转到 游客模式主界面
            Helper.DataExtensions.RefreshDiskInfoAndPartitionToViewJump(DiskInfoCollection);
        }

        #endregion

        #region Method 交互逻辑

        /// <summary>
        /// 分区修复状态通知
        /// </summary>
        /// <param name="desType"></param>
        private void RepairInspectProgressCommunication_Received(PartitionRepairRequestCmdType desType)
        {
            // One notice object is built here; the non-StartOnline branch sends it as is, while
            // the StartOnline loop sends fresh objects and only reads TimeOut from it.
            PartitionRepairProgressInfo progress = new PartitionRepairProgressInfo();
            // TimeOut is 1000 * 60 = 60,000; the StartOnline loop divides it by 1000,
            // giving 60 one-second steps.
            progress.TimeOut = 1000 * 60;
            progress.Progress = 1;

            // Started without awaiting, so this method returns at once and the sleeps below block
            // a pool thread, not the UI thread.
            Task task = Task.Run(() => 
            {
                if (desType == PartitionRepairRequestCmdType.StartOnline)
                {   
                    // Runs from 1 to TimeOut/1000 - 1, so the sent progress climbs by 1/60 per
                    // second and never reaches 1.0 in this loop.
                    for (int i = 1; i < (progress.TimeOut/1000.0); i++) 
                    {
                        // 通知 修复进度界面，本地计算并更新进度
                        CommunicationClient.Instance.SendRequest(
                        new BaseLibCommunicationSendInfo<PartitionRepairProgressInfo>()
                        {
                            Request_cmd = (int)LocalCommType.LocalCmdPartitionRepairProgressInfo,
                            Data = new PartitionRepairProgressInfo()
                            {
                                TimeOut = progress.TimeOut,
                                Progress = (1.0 * i / (progress.TimeOut / 1000.0)),
                            }
                        });
                        
                        // One step per second; for example at i = 30 the sent progress is 30 / 60
                        // = 0.5, and the last step, i = 59, sends about 0.983.
                        Thread.Sleep(1 * 1000);
                    }
                }
                else
                {
                    // Progress starts at 1, so with any command other than StartOnline the loop
                    // body runs once and takes the branch below.
                    while (progress.Progress <= 1)
                    {
                        // Progress has reached 1: the progress notice, the failure check and the
                        // jump are sent.
                        if (progress.Progress >= 1)
                        {
                            // 通知 修复进度界面(不会走 CommunicationServer.Instance.SendRequest 这个走的是PartitionRepairProgressInfo 中的进度值)
                            CommunicationClient.Instance.SendRequest(
                            new BaseLibCommunicationSendInfo<PartitionRepairProgressInfo>()
                            {
                                Request_cmd = (int)LocalCommType.LocalCmdPartitionRepairProgressInfo,
                                Data = progress
                            });

                            // 是强制的分区在获取 60s 后 如果进度还在 50% 那么应该就是失败类型
                            if (progress.TimeOut >= 1000 && progress.Progress == 0.5)
                            {
                                WaitConfirmDialogInfo waitConfirmDialogInfo = new WaitConfirmDialogInfo();
                                waitConfirmDialogInfo.IsSyncCall = false;
                                waitConfirmDialogInfo.ConfirmPageType = WaitConfirmDialogInfo.EnumConfirmPageType.WaitForRepairFailedConfirm;
                                ViewModelControl.Control(waitConfirmDialogInfo);
                            }

                            // 跳转界面
                            CommunicationClient.Instance.SendRequest(new BaseLibCommunicationSendInfo<NavigateMessage>
                            {
                                Request_cmd = (int)LocalCommType.LocalCmdViewSwitchInfo,
                                Data = new NavigateMessage
                                {
                                    TargetType = OperateType.RepairErrorPartition,
                                    RepairErrorPartitionViewType = RepairErrorPartitionViewType.RepairDiskWaitingForEnd
                                }
                            });

                            break;
                        }

                        // Polling pause between checks of the progress value.
                        Thread.Sleep(100);
                    }
                }
            });
        }

        /// <summary>
        /// 逻辑客户端 请求 UI进程 进行week up 工作
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="cld"></param>
        private void RepairInspectProgressCommunication_WeekUp(PartitionRepairRequestCmdType cmd, ErrorCode cld)
        {
            // 进程激活中 特定界面主要包括:
            // 强制分区 问询，强制分区中(等待读条中，60s)
            if ((ViewType == RepairErrorPartitionViewType.RepairForceWaitConfirmForRunning
                || ViewType == RepairErrorPartitionViewType.RepairForceRunning
                || ViewType == RepairErrorPartitionViewType.RepairDiskRunning
                || ViewType == RepairErrorPartitionViewType.RepairFaile)
                && cmd == PartitionRepairRequestCmdType.EndOnline) { return; }

            // Reached only when the early return above did not fire; StartRepair switches ViewType
            // to RepairDiskWaitingForEnd before calling here, so its EndOnline report is not
            // dropped by that check. When GetProcessActive returns true, the command and error
            // code are forwarded as a CmdRequestProcessWeekUp request and nothing is shown here.
            if (Process.GetCurrentProcess().GetProcessActive())
            {
                // 未激活进程 通知 UI进程 进行 激活等工作
                CommunicationClient.Instance.SendRequest(new BaseLibCommunicationSendInfo<EmptyMsg>
                {
                    Request_cmd = (int)RepairOemCommType.CmdRequestProcessWeekUp,
                    Data = new EmptyMsg()
                    {
                        CmdRequestType = cmd,
                        ErrorCode = cld
                    }
                });

                return;
            }

            // StartOnline shows the init-status dialog; IsSyncCall false, so ViewModelControl is
            // not asked to wait for the answer.
            if (cmd == PartitionRepairRequestCmdType.StartOnline)
            {
                WaitConfirmDialogInfo waitConfirmDialogInfo = new WaitConfirmDialogInfo();
                waitConfirmDialogInfo.IsSyncCall = false;
                waitConfirmDialogInfo.ConfirmPageType = WaitConfirmDialogInfo.EnumConfirmPageType.RepairProcessSelectedForInitStatus;
                ViewModelControl.Control(waitConfirmDialogInfo);
            }
            else if (cmd == PartitionRepairRequestCmdType.EndOnline)
            {
                if (cld != ErrorCode.Success)
                {
                    // Only the BitLocked code is kept in FailReslut;
                    // ViewSwitchInfoCommunication_Received later reads it to send the user to the
                    // main page and resets it to Success.
                    if (cld == ErrorCode.ExistedBitLocked) { FailReslut = ErrorCode.ExistedBitLocked; }

                    RepairFailureText = cld.ErrorCodeMessage();
                    // The second assignment replaces an empty or null message with the language
                    // string XT164.
                    RepairFailureText = string.IsNullOrEmpty(RepairFailureText) ? IoC.Get<ILanguageManager>().GetString("XT164") : RepairFailureText;

                    WaitConfirmDialogInfo waitConfirmDialogInfo = new WaitConfirmDialogInfo();
                    waitConfirmDialogInfo.IsSyncCall = false;
                    waitConfirmDialogInfo.ConfirmPageType = WaitConfirmDialogInfo.EnumConfirmPageType.RepairProcessSelectedForRepairFail;
                    ViewModelControl.Control(waitConfirmDialogInfo);
                }
                else 
                { 
                    // 跳转界面
                    CommunicationClient.Instance.SendRequest(new BaseLibCommunicationSendInfo<NavigateMessage>
                    {
                        Request_cmd = (int)LocalCommType.LocalCmdViewSwitchInfo,
                        Data = new NavigateMessage
                        {
                            TargetType = OperateType.RepairErrorPartition,
                            RepairErrorPartitionViewType = RepairErrorPartitionViewType.RepairDiskWaitingForEnd
                        }
                    });
                }
            }
        }

        #endregion

        #region Method

        /// <summary>
        /// Handles leaving the end view: sets the failure text, then either goes home on a
        /// BitLocked failure or records the repaired partition's index in RepairSuccessInfo and
        /// asks to continue the repair flow. OnGoToNextView calls it with an info object that sets
        /// only RawViewType.
        /// </summary>
        private void ViewSwitchInfoCommunication_Received(ViewSwitchInfo e)
        {
            // 修复失败页面
            if (e == null || string.IsNullOrEmpty(e.RepairErrPaMessage))
            { 
                RepairFailureText = IoC.Get<ILanguageManager>().GetString("XT164"); 
            }
            else
            {
                RepairFailureText = e.RepairErrPaMessage;
            }

            // 如果是密钥错误，强制跳转到首页
            if (this.FailReslut == ErrorCode.ExistedBitLocked)
            {
                // A BitLocked failure skips the continue request below and navigates straight to
                // the main page.
                CommunicationClient.Instance.SendRequest(new BaseLibCommunicationSendInfo<NavigateMessage>
                {
                    Request_cmd = (int)LocalCommType.LocalCmdViewSwitchInfo,
                    Data = new NavigateMessage
                    {
                        TargetType = OperateType.Main,
                    }
                });

                // 清除掉bitlock 错误状态
                this.FailReslut = ErrorCode.Success;
                return;
            }

            // 修复成功 点击继续开始跳转
            RepairSuccessInfo.Instance.IdForContinue = GetForceSelected().Index;
            
            // The parent process is read before the pipe refresh; its Id decides below whether a
            // continue request with a timeout is sent.
            Process currentPrarent = Process.GetCurrentProcess().GetParentProcess();

            // When RefreshMessagePipeClient returns false, no repair-process messages are sent and
            // the page only navigates to the main page.
            if (Process.GetCurrentProcess().RefreshMessagePipeClient())
            {
                CommunicationClient.Instance.SendRequest(new BaseLibCommunicationSendInfo<ControlCmdType>()
                {
                    Request_cmd = (int)RepairOemCommType.ClientForceCloseRepairProcess,
                    Data = 0
                });

                // With a parent, the continue request carries true and gets 15 * 1000 = 15,000 ms
                // to return; without one, it carries false and is sent once with no time limit.
                if (currentPrarent.Id > 0)
                {
                    this.RunAsyncLimitedTime(
                    () => 
                    {
                        CommunicationClient.Instance.SendRequest(new BaseLibCommunicationSendInfo<bool>()
                        {
                            Request_cmd = (int)RepairOemCommType.RequestContinueToDoErrorFix,
                            Data = true
                        });
                    }, 15 * 1000,
                    () => 
                    {
                        // The timeout action runs on a pool thread inside RunAsyncLimitedTime, so
                        // the close request for the parent is marshalled to the UI thread.
                        Dispatcher.Invoke(() => 
                        {
                            TargetViewModelRequestControl.Control(currentPrarent.Id, new ForceCloseProcessInfo() { CloseFromChild = true });
                        });
                    });
                }
                else
                {
                    CommunicationClient.Instance.SendRequest(new BaseLibCommunicationSendInfo<bool>()
                    {
                        Request_cmd = (int)RepairOemCommType.RequestContinueToDoErrorFix,
                        Data = false
                    });
                }
            }
            else
            {
                CommunicationClient.Instance.SendRequest(
                new BaseLibCommunicationSendInfo<NavigateMessage>
                {
                    Request_cmd = (int)LocalCommType.LocalCmdViewSwitchInfo,
                    Data = new NavigateMessage
                    {
                        TargetType = OperateType.Main,
                    }
                });
            }
        }

        protected override void OnPartitionSelected(object obj)
        {
        }

        /// <summary>
        /// Acts only when the change comes from a PartitionListBox; changes of more or fewer than
        /// one removed or added item leave those flags as they are, but the disk bars are still
        /// cleared at the end.
        /// </summary>
        private void OnExecutePartitionSelectionChanged(SelectionChangedEventArgs e)
        {
            if (e.OriginalSource is PartitionListBox partitionList)
            {
                if (e.RemovedItems.Count == 1)
                {
                    if (e.RemovedItems[0] is PartitionInfo partitionInfo)
                    {
                        // The deselected partition loses IsSelected; its IsForceSelected is not
                        // touched here.
                        partitionInfo.IsSelected = false;
                    }
                }
                if (e.AddedItems.Count == 1)
                {
                    if (e.AddedItems[0] is PartitionInfo partitionInfo)
                    {
                        // The newly picked partition gets both IsSelected and, through the loops
                        // below, IsForceSelected, so StartRepair treats it as a forced repair.
                        partitionInfo.IsSelected = true;
                        // 移除其他分区强制 选择状态
                        partitionInfo.Mount_point.MakeForceSelectedPartition(false, false);

                        // Finds the disk holding the picked partition by its unique id. With no
                        // match it falls back to disk 0 and a null id, which then marks the first
                        // partition of disk 0 that has no id, if any.
                        var sf = (from d in this.DiskInfoCollection
                                  from p in d.Partitions
                                  where p.Uuid == partitionInfo.Uuid
                                  select new { disk = d.Index, partid = p.Uuid }).FirstOrDefault() ?? new { disk = 0, partid = (string)null };

                        // Marks only the first partition on the matching disk whose Uuid equals
                        // the found id, then stops both loops.
                        foreach (var d in DiskInfoCollection)
                        {
                            if (d.Index == sf.disk)
                            {
                                foreach (var p in d.Partitions)
                                {
                                    if (p.Uuid == sf.partid)
                                    {
                                        p.IsForceSelected = true;
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                    }
                }

                // Runs for every PartitionListBox change, even when no item was added.
                foreach(var d in DiskInfoCollection)
                {
                    // 如果选择了分区，自动取消掉磁盘选择条
                    d.IsDiskListSelect = false;
                }
            }
        }

        /// <summary>
        /// The action depends on the name of the button that has keyboard focus; a focused element
        /// that is not a Button, or has another name, changes nothing.
        /// </summary>
        private void OnExecuteToggleDiskSelection(DiskInfo e)
        {
            if (Keyboard.FocusedElement is Button b)
            {
                if (b.Name == "ToggleDiskListSelect")
                {
                    // Flips the disk's list bar; OnExecutePartitionSelectionChanged clears it
                    // again when a partition is picked.
                    e.IsDiskListSelect = !e.IsDiskListSelect;
                }
                else if (b.Name == "SelectedUsbDisk")
                {
                    // On an external disk every system partition is force-selected; on an internal
                    // disk no partition is marked.
                    foreach (var p in e.Partitions)
                    {
                        // 是 USB 磁盘 并且 存在 C 盘有效分区，那么一律标记为已经选中
                        if (e.Is_external && p.Is_system_partition)
                        {
                            p.Mount_point.MakeForceSelectedPartition(false, false);
                            p.IsForceSelected = true;
                        }
                    }

                    // Set for any disk once this button is used, whether or not a partition was
                    // marked.
                    e.RemovableUsbDiskInvalidCanSelect = true;
                }
            }
        }

        protected override void OnDiskSelected(object obj)
        {
        }

        protected override void OnBackToMain(OperateType operateType)
        {
        }

        #endregion

        #region 视图流转

        /// <summary>
        /// Application-wide UI dispatcher, used to move background-task results and incoming
        /// notices onto the UI thread.
        /// </summary>
        private Dispatcher Dispatcher => Application.Current.Dispatcher;

        /// <summary>
        /// Picking leads to the confirmation, the confirmation starts the repair, a finished repair
        /// continues with the repaired partition, and a failed one goes back to picking.
        /// </summary>
        private void OnGoToNextView(RepairErrorPartitionViewType viewType)
        {
            switch (viewType)
            {
                case RepairErrorPartitionViewType.None:
                case RepairErrorPartitionViewType.SelectDevice:
                    // Picking moves on only when at least one partition on any disk is selected or
                    // force-selected; otherwise the view stays.
                    if (DiskInfoCollection.Any(d => d.Partitions.Any(p => p.IsForceSelected || p.IsSelected)))
                    {
                        ViewType = RepairErrorPartitionViewType.RepairForceWaitConfirmForRunning;
                    }
                    break;
                case RepairErrorPartitionViewType.RepairForceWaitConfirmForRunning:
                    // PartitionSelectValid repeats the selection check, since the picks may change
                    // while the confirmation is shown.
                    if (PartitionSelectValid())
                    {
                        StartRepair();
                    }
                    break;
                case RepairErrorPartitionViewType.RepairDiskWaitingForEnd:
                    // Continuing from the end view follows the same path as an incoming
                    // view-switch message.
                    ViewSwitchInfoCommunication_Received(new ViewSwitchInfo { RawViewType = OperateType.RepairErrorPartition });
                    break;
                case RepairErrorPartitionViewType.RepairFaile:
                    ViewType = RepairErrorPartitionViewType.SelectDevice;
                    break;
            }
            // An empty property name tells WPF bindings that every property may have changed,
            // which refreshes the view after any of the steps above.
            RaisePropertyChanged(string.Empty);
        }

        /// <summary>
        /// Leaves the picking, or a finished repair, for the main page and the confirmation for the
        /// picking; a running repair stays.
        /// </summary>
        private void OnGoToPrevView(RepairErrorPartitionViewType viewType)
        {
            switch (viewType)
            {
                case RepairErrorPartitionViewType.RepairForceWaitConfirmForRunning:
                    ViewType = RepairErrorPartitionViewType.SelectDevice;
                    break;
                case RepairErrorPartitionViewType.RepairForceRunning:
                case RepairErrorPartitionViewType.RepairDiskRunning:
                    break;
                default:
                    ViewType = RepairErrorPartitionViewType.None;
                    MainWindowVM.Instance.GoHome();
                    break;
            }
            RaisePropertyChanged(string.Empty);
        }

        /// <summary>
        /// Counts the progress here while the base library repairs the picked partitions disk by
        /// disk; the first failure, or the success of all, ends the repair and is reported as the
        /// repair's end.
        /// </summary>
        private void StartRepair()
        {
            // The running view is the forced one when any partition is force-selected, else the
            // disk view.
            ViewType = DiskInfoCollection.Any(d => d.Partitions.Any(p => p.IsForceSelected)) ? RepairErrorPartitionViewType.RepairForceRunning : RepairErrorPartitionViewType.RepairDiskRunning;
            Progress = 0;
            IsRepairSuccess = true;
            // One target per disk holding its picked partition indexes; disks with none are
            // dropped, so disk 0 with partitions 1 and 3 picked and an unpicked disk 1 give one
            // target {0, [1, 3]}. ToList fixes the list before the background task starts.
            var targets = DiskInfoCollection
                .Select(d => new PartitionRepairTargetSendInfo { Disk_number = d.Index, Partition_numbers = d.Partitions.Where(p => p.IsForceSelected || p.IsSelected).Select(p => p.Index).ToList() })
                .Where(t => t.Partition_numbers.Count > 0)
                .ToList();
            // Starts the 60-second local progress count on its own task; it runs beside the repair
            // requests below.
            RepairInspectProgressCommunication_Received(PartitionRepairRequestCmdType.StartOnline);
            Task.Run(() =>
            {
                ErrorCode result = ErrorCode.Success;
                // Disks are repaired one after the other; with no targets the loop does not run
                // and result stays Success.
                foreach (PartitionRepairTargetSendInfo target in targets)
                {
                    result = CommunicationClient.Instance.SendRequest(new BaseLibCommunicationSendInfo<PartitionRepairTargetSendInfo>
                    {
                        Request_cmd = (int)PartitionRepairRequestCmdType.RepairFileSystem,
                        Module_id = ModuleIdType.PartitionManager,
                        Has_data = true,
                        Data = target
                    }).Error_code;
                    // The first failing disk stops the loop, so later disks are not repaired and
                    // result holds that disk's error code.
                    if (result != ErrorCode.Success)
                    {
                        break;
                    }
                }
                IsRepairSuccess = result == ErrorCode.Success;
                // ViewType and the end report change UI-bound state, so they run on the UI thread;
                // Invoke blocks the background task until they finish.
                Dispatcher.Invoke(() =>
                {
                    // The repair has ended: the running views are left before the end is reported.
                    ViewType = RepairErrorPartitionViewType.RepairDiskWaitingForEnd;
                    RepairInspectProgressCommunication_WeekUp(PartitionRepairRequestCmdType.EndOnline, result);
                });
            });
        }

        /// <summary>
        /// The repair progress and the view switches the repair asks for.
        /// </summary>
        private void OnCommunicationReceived(int command, object data)
        {
            // Notices can arrive on any thread; handling runs synchronously on the UI thread, and
            // the sender waits until it ends.
            Dispatcher.Invoke(() =>
            {
                if (command == (int)LocalCommType.LocalCmdPartitionRepairProgressInfo)
                {
                    // The command id tells the payload type: progress notices carry
                    // PartitionRepairProgressInfo, view switches NavigateMessage.
                    Progress = ((PartitionRepairProgressInfo)data).Progress;
                }
                else if (command == (int)LocalCommType.LocalCmdViewSwitchInfo)
                {
                    NavigateMessage message = (NavigateMessage)data;
                    // Any target with the Main flag goes home and resets ViewType to None, so the
                    // next page load starts at picking; other targets take the view type named in
                    // the message.
                    if (message.TargetType.HasFlag(OperateType.Main))
                    {
                        ViewType = RepairErrorPartitionViewType.None;
                        MainWindowVM.Instance.GoHome();
                    }
                    else
                    {
                        ViewType = message.RepairErrorPartitionViewType;
                    }
                }
                // Raised for every command, including ones not handled above.
                RaisePropertyChanged(string.Empty);
            });
        }

        /// <summary>
        /// The partition the repair was forced on, else the first picked one.
        /// </summary>
        private PartitionInfo GetForceSelected()
        {
            var partitions = DiskInfoCollection.SelectMany(d => d.Partitions).ToList();
            // Returns null when no partition on any disk is force-selected or selected.
            return partitions.FirstOrDefault(p => p.IsForceSelected) ?? partitions.FirstOrDefault(p => p.IsSelected);
        }

        /// <summary>
        /// Runs the action in the background; when it has not ended within the given milliseconds,
        /// the timeout action runs.
        /// </summary>
        private void RunAsyncLimitedTime(Action action, int milliseconds, Action onTimeout)
        {
            // The action keeps running after a timeout; onTimeout does not cancel it.
            Task task = Task.Run(action);
            Task.Run(() =>
            {
                // Wait returns false when the time runs out first, and only then is onTimeout
                // called, on this watcher's pool thread.
                if (!task.Wait(milliseconds))
                {
                    onTimeout();
                }
            });
        }

        #endregion

        #region 验证

        /// <summary>
        /// 验证当前选择的是否为待修复分区
        /// </summary>
        /// <returns></returns>
        private bool PartitionSelectValid()
        {
            // Only the confirmation view is checked, requiring at least one selected or
            // force-selected partition; every other view passes.
            switch (this.ViewType)
            {
                // 选择强制修复等待启动
                case RepairErrorPartitionViewType.RepairForceWaitConfirmForRunning:
                    return this.DiskInfoCollection.Any(item => item.Partitions.Any(p => p.IsForceSelected || p.IsSelected));
                default: return true;
            }
        }

        #endregion
    }
}
