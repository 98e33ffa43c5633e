/*
 * Repairs the UEFI boot of a chosen disk. It lists the disks that have an EFI boot partition or
 * hold the system, then the EFI boot partitions of the chosen disk, and sends the repair request
 * for the chosen partition over a named pipe to a separate repair service. Choosing a disk
 * rebuilds the partition list from the global disk collection and labels each partition with a
 * system version from the agent. The go-to command checks the choice again and starts the repair
 * on background threads. One thread sends the request and waits while the service's progress
 * messages update Progress and RepairStage; its end, or a failure callback, moves ViewType to
 * FinishFix with IsRepairSuccess and FailReslut set. A second thread passes a progress record to
 * PipeCallback on each pass while the first thread runs, and caught exceptions are logged and set
 * failCode instead of propagating.
 */
namespace WindowsPartitionManager.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using TS.MvvmLight.Command;
    using System.IO.Pipes;
    using Newtonsoft.Json;
    using WindowsPartitionManager.Models;
    using WindowsPartitionManager.Helper;
    using System.Windows.Media.Animation;
    using System.Windows.Controls;
    using System.Windows.Input;
    using TS.Downloader;
    using NLog;
    using TS.Language;
    using TS.Base;
    using System.Text;
    using System.Windows.Forms;
    public class RepairUefiVM : PageVMBase
    {
        /// <summary>
        /// 磁盘编号
        /// </summary>
        string sDiskNumber;
        /// <summary>
        /// 分区编号
        /// </summary>
        string sPartitionNumber;
        /// <summary>
        /// 失败code
        /// </summary>
        int failCode;
        /// <summary>
        /// 外接盘版本
        /// </summary>
        Dictionary<string, string> dicExternalDiskSystemVersion;

        /// <summary>
        /// Current step of the page: ChooseDisk while choosing, FixingUEFI or FixUefiStarted during
        /// the repair, FinishFix at the end; Back returns to ChooseDisk from any later step.
        /// </summary>
        private RepairDiskUEFIViewType viewType;

        private ObservableCollection<DiskInfo> diskInfoCollection;

        /// <summary>
        /// EFI boot partitions of the chosen disk, replaced with a new collection by
        /// OnUpdateDiskInfo on each disk choice.
        /// </summary>
        private ObservableCollection<PartitionInfo> systemPartInfoCollection;

        private DiskInfo selectDiskInfo;

        private PartitionInfo selectPartition;

        /// <summary>
        /// Result of the last repair: Success, the code a failure callback passes, or
        /// Failed_Unkonow when the service file is missing; the statistics calls read it.
        /// </summary>
        private ErrorCode failReslut;

        private bool isRepairSuccess;

        private bool isRepairSystem;

        /// <summary>
        /// Percent reported by the repair service; the progress thread compares its own record
        /// against this value to decide each pass.
        /// </summary>
        private double progress;

        private string repairStage;
        /// <summary>
        /// 执行下一步
        /// </summary>
        public TS.MvvmLight.Command.DelegateCommand ExecuteGoTo
        { get; }

        /// <summary>
        /// 执行返回
        /// </summary>
        /// <remarks>时间：2019-09-16</remarks>
        public TS.MvvmLight.Command.DelegateCommand ExecuteBack
        { get; }

        /// <summary>
        /// 选择分区
        /// </summary>
        /// <remarks>时间：2019-09-16</remarks>
        public TS.MvvmLight.Command.DelegateCommand<object> ExcuteSelectPart
        { get; }

        /// <summary>
        /// 视图类型
        /// </summary>
        public RepairDiskUEFIViewType ViewType { get => viewType; set => SetProperty(ref viewType, value); }

        /// <summary>
        /// 磁盘信息集合
        /// </summary>
        public ObservableCollection<DiskInfo> DiskInfoCollection { get => diskInfoCollection; set => diskInfoCollection = value; }

        /// <summary>
        /// 系统分区信息
        /// </summary>
        public ObservableCollection<PartitionInfo> SystemPartInfoCollection { get => systemPartInfoCollection; set => systemPartInfoCollection = value; }

        /// <summary>
        /// 选择的磁盘
        /// </summary>
        public DiskInfo SelectDiskInfo { get => selectDiskInfo; set => selectDiskInfo = value; }

        /// <summary>
        /// 选择的分区
        /// </summary>
        public PartitionInfo SelectPartition { get => selectPartition; set => selectPartition = value; }

        /// <summary>
        /// 失败原因
        /// </summary>
        public ErrorCode FailReslut { get => failReslut; set => failReslut = value; }

        /// <summary>
        /// 修复是否成功
        /// </summary>
        public bool IsRepairSuccess { get => isRepairSuccess; set => isRepairSuccess = value; }

        /// <summary>
        /// 修复系统
        /// </summary>
        public bool IsRepairSystem { get => isRepairSystem; set => isRepairSystem = value; }

        /// <summary>
        /// 进度
        /// </summary>
        public double Progress { get => progress; set => SetProperty(ref progress, value); }

        /// <summary>
        /// 阶段
        /// </summary>
        public string RepairStage
        {
            get => repairStage;
            // Private setter: the stage is written only inside this view model, from the service's
            // messages or when the repair starts.
            private set => SetProperty(ref repairStage, value);
        }

        /// <summary>
        /// 当前页加载完成
        /// </summary>
        /// <remarks>创建时间：2019-09-16 </remarks>
        protected override void OnPageLoaded()
        {
            try
            {
                HardwareHelper.ReadDisksIfNone();
                if (ViewType == RepairDiskUEFIViewType.ChooseDisk)
                {
                    // The collection is kept if it already exists, and emptied, so a second load
                    // lists the disks once.
                    if (DiskInfoCollection == null)
                    {
                        DiskInfoCollection = new ObservableCollection<DiskInfo>();
                    }
                    DiskInfoCollection.Clear();
                    // With the NonMbr flag on an XP system, only the disk whose Index equals
                    // ScanWindowsEdition.StrDiskNumberXP is offered and preselected; if none
                    // matches, the list stays empty.
                    if (PublicDefine.CurrPatitionDefine.MbrInitFlag == MbrInitFlag.NonMbr && CommDefine.isWinXpSys)
                    {
                        DiskInfo fourtXPDisk = App.DiskInfoCollection.Disks.Where(t => t.Index == ScanWindowsEdition.StrDiskNumberXP).FirstOrDefault();
                        if (fourtXPDisk != null)
                        {
                            DiskInfoCollection.Add(fourtXPDisk);
                            // The field is set directly, so no change is raised for SelectDiskInfo
                            // here.
                            selectDiskInfo = fourtXPDisk;
                        }
                    }
                    else
                    {
                        // Otherwise every disk that has an EFI boot partition or is marked as the
                        // system disk is listed, in the order of App.DiskInfoCollection.Disks.
                        foreach (DiskInfo itemDisk in App.DiskInfoCollection.Disks.Where(t => t.IsEFIBootPartExist == true || t.Is_system_disk))
                        {
                            DiskInfoCollection.Add(itemDisk);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure leaves the list as far as it got; 14 is the code that most catches in
                // this class store.
                failCode = 14;
                IoC.Get<ILoggerService>().Error($"修复前准备阶段执行错误,可能的原因：{ex.ToString()}");
            }
        }
        /// <summary>
        /// 更新磁盘信息回调
        /// </summary>
        /// <remarks>创建时间：2019-09-16</remarks>
        protected override void OnUpdateDiskInfo()
        {
            try
            {
                // With no chosen disk there is nothing to list, and SystemPartInfoCollection keeps
                // its previous contents.
                if (SelectDiskInfo == null)
                { return; }
                // The disk is looked up again by Index in the global collection, so its partitions
                // come from the latest read rather than from the object the list holds.
                DiskInfo uuidInfo = App.DiskInfoCollection.Disks.Where(t => t.Index == SelectDiskInfo.Index).FirstOrDefault();
                // A disk that is no longer found yields a new DiskInfo with no partitions, so the
                // partition list below comes out empty instead of throwing.
                if (uuidInfo == null)
                {
                    uuidInfo = new DiskInfo();
                    uuidInfo.Partitions = new ObservableCollection<PartitionInfo>();
                }

                // Only partitions flagged IsEFIBootPartition are offered; the setter raises no
                // change, which is why OnDiskSelected raises a change for all properties
                // afterwards.
                SystemPartInfoCollection = new ObservableCollection<PartitionInfo>(uuidInfo.Partitions.Where(t => t.IsEFIBootPartition == true));

                DiskInfo currDriInfo = App.DiskInfoCollection.Disks.Where(t => t.Is_system_disk == true).FirstOrDefault();
                // Version labels are filled only when the collection has no system disk or the
                // system disk itself has an EFI boot partition; otherwise DriverTypeStr keeps what
                // the partition objects already held.
                if (currDriInfo == null || currDriInfo.IsEFIBootPartExist)
                {
                    for (int i = 0; i < SystemPartInfoCollection.Count; i++)
                    {
                        // The version is looked up by the partition's mount point: a mount point
                        // the agent returned gets that version text, and any other gets an empty
                        // label.
                        string version = GetExternalDiskSystemVersion(SystemPartInfoCollection[i].Mount_point);
                        if (string.IsNullOrEmpty(version))
                        {
                            SystemPartInfoCollection[i].DriverTypeStr = "";
                        }
                        else
                        {
                            SystemPartInfoCollection[i].DriverTypeStr = version;
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                failCode = 14;
                IoC.Get<ILoggerService>().Error($"修复前准备阶段执行错误,可能的原因：{ex.ToString()}");
            }
        }
        /// <summary>
        /// 获取外接盘版本
        /// </summary>
        /// <returns></returns>
        public string GetExternalDiskSystemVersion(string driveLetter)
        {
            // The agent is asked once per view model, and later disk choices reuse the cached
            // dictionary, so it is not re-read for disks attached afterwards.
            if (dicExternalDiskSystemVersion == null)
            {
                dicExternalDiskSystemVersion = AgentSupportCLR.AgentSupport.GetExternalDiskSystemVersion();
            }

            if (dicExternalDiskSystemVersion.ContainsKey(driveLetter))
            {
                return dicExternalDiskSystemVersion[driveLetter];
            }

            return "";
        }

        /// <summary>
        /// 执行选择
        /// </summary>
        /// <param name="e">传参</param>
        /// <remarks>创建时间：2019-09-16</remarks>
        private void OnSelectPartition(object e)
        {
            try
            {
                // An argument that is not a PartitionInfo, null included, clears the selection,
                // because as yields null rather than throwing.
                SelectPartition = e as PartitionInfo;
            }
            catch (Exception ex)
            {
                IoC.Get<ILoggerService>().Error($"设置引导类型时发生错误，可能的原因：{ex.ToString()}");
                IoC.Get<IMessageBoxService>().ShowError("ErrorCode_100025");
            }
        }

        /// <summary>
        /// 执行点击
        /// </summary>
        /// <remarks>时间：2019-09-16</remarks>
        private void RepairUefiBoot(DiskInfo diskInfo, PartitionInfo partitionInfo)
        {
            // This method runs on the thread that RepairOperate starts, and it starts two more:
            // one that talks to the repair service, and one that reports progress while the first
            // is alive.
            IoC.Get<ILoggerService>().Info("启动引导修复 " + CommDefine.RepairBootAgeng + " 服务");
            Thread sThread = new Thread(() =>
            {
                try
                {
                    // The repair service's file must exist before anything is sent; otherwise the
                    // else branch records error 55000 and finishes as failed.
                    if (FileHelper.SystemFileExists(CommDefine.RepairBootAgeng))
                    {
                        // Request 1 to the UEFI repair service module: repair the boot of disk
                        // diskInfo.Index into the partition at its mount point, with the system
                        // drive as the source.
                        BaseLibCommunicationSendInfo<RepairBootPipeMsgSendInfo> sendInfo = new BaseLibCommunicationSendInfo<RepairBootPipeMsgSendInfo>()
                        {
                            NextStep = false,
                            CallerModule = ModuleIdType.WindowsPartitionMangerModuleId,
                            Module_id = ModuleIdType.RepairUEFIServiceModuleId,
                            Request_cmd = 1,
                            Data = new RepairBootPipeMsgSendInfo()
                            {
                                StartupSource = StartupSource.Main,
                                RepairBootType = RepairBootType.External,
                                Disk_number = diskInfo.Index,
                                TargetDrive = partitionInfo.Mount_point,
                                SourceDrive = CommDefine.SysDriver,
                                ExternalDiskType = ExternalDiskType.Set,
                                CopyLog = PublicDefine.CurrPatitionDefine.isCopyLog,
                            },
                        };
                        bool failed = false;
                        using (PipeClient pp = new PipeClient(sendInfo.Module_id.ToString()))
                        {
                            // Progress messages go to OnRepairProgressCallback; a failure sets the
                            // local flag and runs OnRepairFailedCallback through the dispatcher.
                            pp.Start(sendInfo, OnRepairProgressCallback, e => { failed = true; System.Windows.Application.Current.Dispatcher.Invoke(() => OnRepairFailedCallback(e)); });
                        }
                        // Start returns at the end of the repair; a failure has been reported by
                        // its callback (on the UI thread, which its message needs), and only a
                        // repair without one is a success.
                        if (failed)
                        {
                            return;
                        }
                        // These writes happen on the worker thread; ViewType raises its change
                        // through SetProperty, while FailReslut and IsRepairSuccess raise none.
                        ViewType = RepairDiskUEFIViewType.FinishFix;
                        FailReslut = ErrorCode.Success;
                        IsRepairSuccess = true;

                        // The live selected partition loses its version label, not the copy passed
                        // in, and SelectDiskInfo is announced as changed so the view redraws it.
                        SelectPartition.DriverTypeStr = "";
                        base.RaisePropertyChanged("SelectDiskInfo");
                        #region 修复成功原因统计
                        // Statistics run inside their own empty catch, so an error there leaves
                        // the result set above in place; the bool from RepairBootResult picks the
                        // text sent along with the value 2.
                        try
                        {
                            SelectDiskInfo.ShowEFICount = 22;
                            base.RaisePropertyChanged("SelectDiskInfo");
                            string recoveryTestResult = ManageLTPEHelper.RepairBootResult((int)FailReslut, FailReslut.ToString()) ? "successful" : "failure";
                            ManageLTPEHelper.YunYingTongJi(2, recoveryTestResult);
                        }
                        catch
                        {
                        }
                        #endregion
                    }
                    else
                    {

                        // isPrompt is passed by ref, so ShowmsgMode can change it for later
                        // prompts. Its tip is shown on the UI thread, which it needs.
                        string errorCode = System.Windows.Application.Current.Dispatcher.Invoke(() => UpdaterHelper.ShowmsgMode(LanguageHelper.GetString("ErrorCode_100001"), ref isPrompt));
                        // ErrorToTip stores 55000 in failCode and sets FailReslut to
                        // Failed_Unkonow, so the statistics below report that value.
                        ErrorToTip(errorCode, 55000);
                        ViewType = RepairDiskUEFIViewType.FinishFix;
                        IsRepairSuccess = false;
                        #region 修复失败原因统计
                        try
                        {
                            SelectDiskInfo.ShowEFICount = 22;
                            base.RaisePropertyChanged("SelectDiskInfo");
                            string recoveryTestResult = ManageLTPEHelper.RepairBootResult((int)FailReslut, FailReslut.ToString()) ? "successful" : "failure";
                            ManageLTPEHelper.YunYingTongJi(2, recoveryTestResult);
                        }
                        catch
                        {
                        }
                        #endregion
                    }
                }
                catch (Exception ex)
                {
                    // An exception here leaves ViewType unchanged, so the view stays on the step
                    // it showed, and only the log records the cause.
                    failCode = 14;
                    IoC.Get<ILoggerService>().Error($"修复PE下UEFI引导修复执行错误,可能的原因：{ex.ToString()}");
                }
            });
            // Background threads do not keep the process alive once the foreground threads end.
            sThread.IsBackground = true;
            sThread.Start();
            // The stage is set after the repair thread starts but before the progress thread,
            // whose first record copies this stage text.
            RepairStage = "开始修复";
            Thread progressThread = new Thread(() =>
            {
                // This local record is separate from the bound Progress; it changes only inside
                // this loop, to 97 or 105.
                PartitionRepairProgressInfo progress = new PartitionRepairProgressInfo()
                {
                    Progress = 0.0,
                    Stage = RepairStage
                };
                
                // Counts passes since the last reset; the count restarts whenever the local
                // progress is zero or more than 1.0 ahead of the bound Progress.
                int iCountNotCall = 0;
                // The loop ends when the repair thread has ended.
                while (sThread.IsAlive)
                {
                    iCountNotCall++;
                    // After more than 1000 passes without a reset, the record is set to 105 with a
                    // message about blocked access and is sent at once.
                    if (iCountNotCall > 1000)
                    {
                        progress.Progress = 105;
                        progress.Stage = "配置可能被QQ安全中心拦截，请打开杀毒软件阻止程序的访问.";
                        PipeCallback.ExecuteRepairFileProgressCallback(JsonConvert.SerializeObject(progress));
                    }
                    // Local progress is above zero and at most 1.0 ahead of Progress (for example,
                    // local 97 and Progress 96.5, a gap of 0.5). Unchanged free space on the
                    // system drive skips the rest of the pass, including the one-second wait;
                    // changed space is stored, and the record is moved to 97 and sent.
                    if (progress.Progress > 0 && (progress.Progress - this.Progress) <= 1.0)
                    {
                        DriveInfo driveInfo = new DriveInfo(Path.GetPathRoot(PublicDefine.CurrPatitionDefine.SysDriver));
                        if (driveInfo.TotalFreeSpace == PublicDefine.CurrPatitionDefine.FreeSpace)
                        {
                            continue;
                        }
                        else
                        {
                            PublicDefine.CurrPatitionDefine.FreeSpace = driveInfo.TotalFreeSpace;
                            progress.Progress = 97;
                            PipeCallback.ExecuteRepairFileProgressCallback(JsonConvert.SerializeObject(progress));
                            continue;
                        }
                    }
                    else if (progress.Progress > 0 && (progress.Progress - this.Progress) > 1.0)
                    {
                        // The gap is above 1.0 (for example, local 97 and Progress 40): the
                        // counter restarts, and the current free space is stored for the next
                        // comparison.
                        iCountNotCall = 0;
                        DriveInfo driveInfo = new DriveInfo(Path.GetPathRoot(PublicDefine.CurrPatitionDefine.SysDriver));
                        if (driveInfo.TotalFreeSpace != PublicDefine.CurrPatitionDefine.FreeSpace)
                        {
                            PublicDefine.CurrPatitionDefine.FreeSpace = driveInfo.TotalFreeSpace;
                        }
                    }
                    else
                    {
                        // Local progress is zero, as it is from the start, so the counter restarts
                        // on each such pass.
                        iCountNotCall = 0;
                    }
                    // Each pass that reaches here sends the local record as JSON and then waits a
                    // second, so a repair lasting a minute yields about sixty records.
                    PipeCallback.ExecuteRepairFileProgressCallback(JsonConvert.SerializeObject(progress));
                    Thread.Sleep(1000);
                } 
            });
            progressThread.IsBackground = true;
            progressThread.Start();
        }

        /// <summary>
        /// 诊断/修复进度通道回调
        /// </summary>
        /// <param name="e"></param>
        /// <remarks>创建时间：2019-09-16</remarks>
        private void OnRepairProgressCallback(BaseLibCommunicationInfo<string> e)
        {
            try
            {
                // Null or empty payloads are ignored, and the bound values stay as they were.
                if (string.IsNullOrEmpty(e?.Data))
                {
                    return;
                }
                // The payload is JSON of PartitionRepairProgressInfo; for example,
                // {"Progress":40,"Stage":"x"} sets Progress to 40 and RepairStage to x, and both
                // setters raise changes. Malformed JSON throws into the catch below.
                var progress = JsonConvert.DeserializeObject<PartitionRepairProgressInfo>(e.Data);
                Progress = progress.Progress;
                RepairStage = progress.Stage;
            }
            catch (Exception ex)
            {
                failCode = 14;
                IoC.Get<ILoggerService>().Error($"UEFI引导诊断/修复进度回调时发生错误，可能的原因：{ex.ToString()}");
            }
        }

        /// <summary>
        /// 修复失败回调
        /// </summary>
        /// <param name="e">失败原因</param>
        /// <remarks>创建时间：2019-09-16 </remarks>
        private void OnRepairFailedCallback(ErrorCode e)
        {
            try
            {
                // Through the dispatcher in RepairUefiBoot this runs on the UI thread; the code is
                // stored first so that the statistics below report it.
                FailReslut = e;
                ViewType = RepairDiskUEFIViewType.FinishFix;
                IsRepairSuccess = false;
                // The message shown is the name of the ErrorCode value.
                IoC.Get<IMessageBoxService>().Show(e.ToString());
                #region 修复失败原因统计
                try
                {
                    SelectDiskInfo.ShowEFICount = 22;
                    base.RaisePropertyChanged("SelectDiskInfo");
                    string recoveryTestResult = ManageLTPEHelper.RepairBootResult((int)FailReslut, FailReslut.ToString()) ? "successful" : "failure";
                    ManageLTPEHelper.YunYingTongJi(2, recoveryTestResult);
                }
                catch
                {
                }
                #endregion
            }
            catch (Exception ex)
            {
                failCode = 14;
                IoC.Get<ILoggerService>().Error($"UEFI引导修复失败回调时发生错误，可能的原因：{ex.ToString()}");
            }
        }

        /// <summary>
        /// 取消按钮操作
        /// </summary>
        /// <remarks>2019-9-16</remarks>
        protected override void CancelCurrOperate()
        {

        }

        /// <summary>
        /// 创建是否可以加载下一页面的条件
        /// </summary>
        /// <returns></returns>
        /// <remarks> 时间：2017-10-22 </remarks>
        private bool CanLoadNextPage()
        {
            // Replaces the selection with the disk that has the same Index in the current global
            // collection; a disk that has disappeared leaves SelectDiskInfo null, which
            // GridToLoadingInto tests right after. The method returns true in every case.
            SelectDiskInfo = App.DiskInfoCollection.Disks.Where(t => t.Index == SelectDiskInfo.Index).FirstOrDefault();
            return true;
        }

        /// <summary>
        /// 开始修复
        /// </summary>
        /// <remarks>创建时间：2019-09-16</remarks>
        private void StartRepair()
        {
            try
            {
                // Progress is reset before the checks, so a second run starts from zero even when
                // the checks stop it.
                Progress = 0;
                GridToLoadingInto();
            }
            catch (Exception ex)
            {
                failCode = 14;
                IoC.Get<ILoggerService>().Error($"修复前准备阶段执行错误,可能的原因：{ex.ToString()}");
            }
        }
        /// <summary>
        /// 阻止页面按下Enter键
        /// </summary>
        /// <remarks>2019-8-19</remarks>
        private void ClearTouchFocus()
        {
            try
            {
                // Removing keyboard focus keeps Enter from triggering the button that last had
                // focus.
                Keyboard.ClearFocus();
            }
            catch (Exception ex)
            {
                IoC.Get<ILoggerService>().Error(ex.ToString());
            }
        }
        /// <summary>
        /// 返回主页面
        /// </summary>
        /// <param name="operateType">当前操作类型</param>
        /// <remarks>创建时间：2019-09-16 </remarks>
        protected override void OnBackToMain(OperateType operateType)
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public RepairUefiVM()
        {
            this.ExecuteGoTo = new TS.MvvmLight.Command.DelegateCommand(StartRepair);
            // Back from the disk choice leaves the page; from any later step it returns to the
            // disk choice and keeps the selection.
            this.ExecuteBack = new TS.MvvmLight.Command.DelegateCommand(() => { if (ViewType == RepairDiskUEFIViewType.ChooseDisk) { BackToMain(); } else { ViewType = RepairDiskUEFIViewType.ChooseDisk; } });
            this.ExcuteSelectPart = new TS.MvvmLight.Command.DelegateCommand<object>(OnSelectPartition);
            this.TouchClearCommand = new DelegateCommand(ClearTouchFocus);
        }

        /// <summary>
        /// 修复操作
        /// </summary>
        /// <remarks>时间：2019-09-16 </remarks>
        private void RepairOperate()
        {
            try
            {
                // ViewType switches before the thread starts, so the view shows the repair step at
                // once.
                ViewType = RepairDiskUEFIViewType.FixingUEFI;
                // The thread gets the values DeepCopy returns at this moment instead of reading
                // SelectDiskInfo and SelectPartition, which a later selection replaces.
                DiskInfo diskInfo = SelectDiskInfo.DeepCopy();
                PartitionInfo partitionInfo = SelectPartition.DeepCopy();
                Thread uEFIThread = new Thread(() => RepairUefiBoot(diskInfo, partitionInfo));
                uEFIThread.IsBackground = true;
                uEFIThread.Start();

                #region 修复UEFI引导进入系统后,就在【此电脑】上隐藏修复分区.
                // The partition is hidden right after the thread starts, not after the repair
                // ends, and only when the disk is still in the global collection with a partition
                // list.
                DiskInfo diskInAll = App.DiskInfoCollection.Disks.Where(t => t.Index == diskInfo.Index).FirstOrDefault();
                if (diskInAll != null && diskInAll.Partitions != null)
                {
                    ModifyDriverLetterHelper.NotShowPartitonToMy(partitionInfo.Mount_point);
                }
                #endregion
            }
            catch (Exception ex)
            {
                failCode = 14;
                IoC.Get<ILoggerService>().Error($"修复UEFI引导文件时发生错误，可能的原因：{ex.ToString()}");
            }
        }

        /// <summary>
        /// 点击修复按钮
        /// </summary>
        /// <remarks>创建时间：2019-09-16 </remarks>
        private void RepairButtonClick()
        {
            try
            {
                // The button is disabled first; every case other than Normal enables it again
                // before its message, even when the user then goes on.
                ButtonEnabled = false;
                IoC.Get<ILoggerService>().Info("UEFI引导修复磁盘安全标识判断");
                IoC.Get<ILoggerService>().Info("点击修复按钮,磁盘信息:" + JsonConvert.SerializeObject(SelectDiskInfo));
                // Each disk security type either passes, stops with a message, or asks Yes/No and
                // goes on only on Yes; values without a case fall to default and pass.
                switch (SelectDiskInfo.DiskSecurityTypes)
                {
                    case DiskSecurityType.Normal:
                        {
                            break;
                        }
                    case DiskSecurityType.HasBootPeLetter:
                        {
                            ButtonEnabled = true;
                            IoC.Get<IMessageBoxService>().Show("ErrorCode_52");
                            return;
                        }
                    case DiskSecurityType.CurrSysDiskIsYunFile:
                        {
                            ButtonEnabled = true;
                            IoC.Get<IMessageBoxService>().Show("ErrorCode_87");
                            return;
                        }
                    case DiskSecurityType.HasBootPeLetterAndSourcesInstall:
                        {
                            ButtonEnabled = true;
                            var result = IoC.Get<IMessageBoxService>().ShowMsgBox("ErrorCode_53");
                            if (result != MessageBoxResult.Yes)
                            {
                                return;
                            }
                            break;
                        }
                    case DiskSecurityType.CurrSystemIsWindowsPE:
                        {
                            ButtonEnabled = true;
                            IoC.Get<IMessageBoxService>().Show("ErrorCode_65");
                            return;
                        }
                    case DiskSecurityType.CurrSystemIsWindowsPEAndHasSourcesInstall:
                        {
                            ButtonEnabled = true;
                            var result = IoC.Get<IMessageBoxService>().ShowMsgBox("ErrorCode_65");
                            if (result != MessageBoxResult.Yes)
                            {
                                return;
                            }
                            break;
                        }
                    case DiskSecurityType.CurrSystemIsInstallWim:
                        {
                            ButtonEnabled = true;
                            var result = IoC.Get<IMessageBoxService>().ShowMsgBox("ErrorCode_66");
                            if (result != MessageBoxResult.Yes)
                            {
                                return;
                            }

                            break;
                        }
                    case DiskSecurityType.CurrSystemIsGho:
                        {
                            ButtonEnabled = true;
                            var result = IoC.Get<IMessageBoxService>().ShowMsgBox("ErrorCode_56");
                            if (result != MessageBoxResult.Yes)
                            {
                                return;
                            }

                            break;
                        }
                    case DiskSecurityType.VolumeTypeIsFAT:
                        {
                            ButtonEnabled = true;
                            var result3 = IoC.Get<IMessageBoxService>().ShowMsgBox("ErrorCode_59");
                            if (result3 != MessageBoxResult.Yes)
                            {
                                return;
                            }

                            break;
                        }
                    case DiskSecurityType.CurSystemDiskIsGPT:
                        {
                            ButtonEnabled = true;
                            var result = IoC.Get<IMessageBoxService>().ShowMsgBox("ErrorCode_68");
                            if (result != MessageBoxResult.Yes)
                            {
                                return;
                            }
                            break;
                        }
                    case DiskSecurityType.EfiSysPartLetterExist:
                        {
                            ButtonEnabled = true;
                            IoC.Get<IMessageBoxService>().Show("ErrorCode_69");
                            return;
                        }
                    case DiskSecurityType.SurplusSpaceNotFat32:
                        {
                            ButtonEnabled = true;
                            IoC.Get<IMessageBoxService>().Show("ErrorCode_72");
                            return;
                        }
                    case DiskSecurityType.SurplusSpaceNotFat32WithYourself:
                        {
                            ButtonEnabled = true;
                            var result = IoC.Get<IMessageBoxService>().ShowMsgBox("ErrorCode_72");
                            if (result != MessageBoxResult.Yes)
                            {
                                return;
                            }
                            break;
                        }
                    case DiskSecurityType.DynamicDisk:
                        {
                            ButtonEnabled = true;
                            IoC.Get<IMessageBoxService>().Show("ErrorCode_88");
                            return;
                        }
                    case DiskSecurityType.HardDiskNotHasCapacity:
                        {
                            ButtonEnabled = true;
                            IoC.Get<IMessageBoxService>().Show("ErrorCode_72");
                            return;
                        }
                    default:
                        break;
                }

                // A further Yes/No question comes when the isBootPETaskCanFl flag is false, and
                // any answer other than Yes stops here.
                if (!PublicDefine.CurrPatitionDefine.isBootPETaskCanFl)
                {
                    ButtonEnabled = true;
                    var result = IoC.Get<IMessageBoxService>().ShowMsgBox("ErrorCode_89");
                    if (result != MessageBoxResult.Yes)
                    {
                        return;
                    }
                }
                // The main window's status text and taskbar progress show that a repair is under
                // way; 0.1 fills a tenth of the taskbar bar.
                ViewModelLocator locator = App.Current.Resources["Locator"] as ViewModelLocator;
                locator.MainWindow.VersionString = LanguageHelper.GetString("Error_100014");
                locator.MainWindow.taskBar.ProgressState = System.Windows.Shell.TaskbarItemProgressState.Normal;
                locator.MainWindow.taskBar.ProgressValue = 0.1;

                // The same request as in RepairUefiBoot, built from the live selections instead of
                // copies.
                BaseLibCommunicationSendInfo<RepairBootPipeMsgSendInfo> sendInfo = new BaseLibCommunicationSendInfo<RepairBootPipeMsgSendInfo>()
                {
                    NextStep = false,
                    CallerModule = ModuleIdType.WindowsPartitionMangerModuleId,
                    Module_id = ModuleIdType.RepairUEFIServiceModuleId,
                    Request_cmd = 1,
                    Data = new RepairBootPipeMsgSendInfo()
                    {
                        StartupSource = StartupSource.Main,
                        RepairBootType = RepairBootType.External,
                        Disk_number = SelectDiskInfo.Index,
                        TargetDrive = SelectPartition.Mount_point,
                        SourceDrive = CommDefine.SysDriver,
                        ExternalDiskType = ExternalDiskType.Set,
                        CopyLog = PublicDefine.CurrPatitionDefine.isCopyLog,
                    },
                };
                using (PipeClient pp = new PipeClient(sendInfo.Module_id.ToString()))
                {
                    // Start is called inside the using block and the method returns from there;
                    // failures go straight to OnRepairFailedCallback, not through the dispatcher.
                    if (FileHelper.SystemFileExists(CommDefine.RepairBootAgeng))
                    {
                        ViewType = RepairDiskUEFIViewType.FixUefiStarted;
                        pp.Start(sendInfo, OnRepairProgressCallback, OnRepairFailedCallback);
                        return;
                    }
                }
                // This is reached only when the service file is missing; the prompt flag is passed
                // by reference, as in RepairUefiBoot.
                string errorMsg = UpdaterHelper.ShowmsgMode(LanguageHelper.GetString("ErrorCode_100001"), ref isPrompt);
                ErrorToTip(errorMsg, 55000);
            }
            catch (Exception ex)
            {
                ButtonEnabled = true;
                failCode = 14;
                IoC.Get<ILoggerService>().Error($"UEFI修复完成时发生错误，可能的原因：{ex.ToString()}");
            }
        }

        /// <summary>
        /// 选择磁盘：列出该磁盘的EFI引导分区
        /// </summary>
        protected override void OnDiskSelected(object obj)
        {
            // An argument that is not a DiskInfo gives null, which OnUpdateDiskInfo treats as no
            // disk chosen.
            SelectDiskInfo = obj as DiskInfo;
            // A partition from the previously chosen disk must not stay selected.
            SelectPartition = null;
            OnUpdateDiskInfo();
            // An empty property name signals that every property changed; this is needed because
            // the collections and selections have plain setters.
            RaisePropertyChanged(string.Empty);
        }

        /// <summary>
        /// 修复按钮可用
        /// </summary>
        public bool ButtonEnabled { get; set; } = true;

        /// <summary>
        /// 清除焦点，阻止Enter键再次触发按钮
        /// </summary>
        public DelegateCommand TouchClearCommand { get; }

        /// <summary>
        /// A missing repair service is told to the user only once.
        /// </summary>
        private bool isPrompt = true;

        /// <summary>
        /// Moves from choosing to the repair: the chosen disk is read again, the disk and the
        /// partition are checked, then the repair starts.
        /// </summary>
        private void GridToLoadingInto()
        {
            // Both a disk and a partition must be chosen; otherwise the go-to command does
            // nothing.
            if (SelectDiskInfo == null || SelectPartition == null)
            {
                return;
            }
            // The order matters: CanLoadNextPage refreshes SelectDiskInfo first, the null test
            // then catches a disk that disappeared, and RepairOperate starts only when both checks
            // pass as well.
            if (CanLoadNextPage() && SelectDiskInfo != null && CheckSelectedDisk(SelectDiskInfo) && CheckSelectedPartition(SelectPartition))
            {
                RepairOperate();
            }
        }

        /// <summary>
        /// 返回主页面
        /// </summary>
        private void BackToMain()
        {
            // The partition choice is dropped so that a later return to this page does not reuse
            // it.
            SelectPartition = null;
            MainWindowVM.Instance.GoHome();
        }

        /// <summary>
        /// Records why the repair could not start: the code as failCode, the text in the log.
        /// </summary>
        private void ErrorToTip(string errorMsg, int errorCode)
        {
            // FailReslut is overwritten on each call, so a later statistic sees Failed_Unkonow
            // rather than an earlier code.
            failCode = errorCode;
            FailReslut = ErrorCode.Failed_Unkonow;
            IoC.Get<ILoggerService>().Error($"{errorMsg} ({errorCode})");
        }

        /// <summary>
        /// 只有一个分区时，验证选中的磁盘
        /// </summary>
        /// <param name="diskInfo"></param>
        /// <returns></returns>
        private bool CheckSelectedDisk(DiskInfo diskInfo)
        {
            // Every disk is accepted.
            return true;
        }



        private bool CheckSelectedPartition(PartitionInfo partitionInfo)
        {
            // An EFI boot partition passes at once; any other partition asks the user with an
            // OK/Cancel popup.
            if (!partitionInfo.IsEFIBootPartition)
            {
                // 该分区非UEFI引导项 所选磁盘无UEFI引导分区 [UEFI引导修复时,请根据实际情况重新调整所选磁盘！]
                InformationPopUpsVM diaLog = new InformationPopUpsVM();
                diaLog.ButtonContent = IoC.Get<ILanguageManager>().GetString("Common_38");
                diaLog.MessageBoxButtons = MessageBoxButtons.OKCancel;
                diaLog.Message = IoC.Get<ILanguageManager>().GetString("Common_307");
                diaLog.Message2 = IoC.Get<ILanguageManager>().GetString("Common_174");
                diaLog.ShowDialog();
                bool isCancel = diaLog.IsCancel;
                // OK goes on with the repair on that partition, and Cancel stops it.
                return !isCancel;
            }
            else
            {
                return true;
            }
        }
    }
}
