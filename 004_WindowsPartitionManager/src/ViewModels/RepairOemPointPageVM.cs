using TS.MvvmLight.Command;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using WindowsPartitionManager.Common;
using WindowsPartitionManager.Controls;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Models.RepairOemPointModels;
using NLog;
using Newtonsoft.Json;

namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// Drives the OEM partition repair: restores changed base data, seeds shared operation data,
    /// starts the repair and reacts when it ends.
    /// </summary>
    public class RepairOemPointPageVM : PageVMBase
    {
        #region 字段、属性
        /// <summary>
        /// 页面视图类型
        /// </summary>
        public RepairOemFucViewType RepairOemFucView { get; set; } = RepairOemFucViewType.包含OEM分区盘符选择页面;

        /// <summary>
        /// 当前存在OEM分区的硬盘DiskInfo
        /// </summary>
        public DiskInfo NeedOEMRepairDiskInfo { get; set; }

        /// <summary>
        /// 当前记录操作进度值属性
        /// </summary>
        public int RepairProgress { get; set; }

        /// <summary>
        /// 展示过程节点信息
        /// </summary>
        public string RepairProcessNode { get; private set; }

        /// <summary>
        /// 修复异常状态码
        /// </summary>
        public ErrorCode RepairErrorCode { get; private set; }
        #endregion

        public RepairOemPointPageVM()
        {
            ExecuteGoToCommand = new DelegateCommand(() => GoToCommand());
            ExecuteBackCommand = new DelegateCommand(() => BackOperate());
        }

        #region 方法
        /// <summary>
        /// 页面加载完成
        /// </summary>
        protected override void OnPageLoaded()
        {
            HardwareHelper.ReadDisksIfNone();
            // 加载前先检查是否异常数据没有被复原
            bool baseDataIsChange = !AppData.BaseDataMgr.IsBaseData();
            if (baseDataIsChange)
            {
                // Restore must read NeedOEMRepairDiskInfo, so it has to be set before the page
                // loads; the shared data is cleared even when restoring fails.
                ErrorCode recorverErrorCode = AppData.BaseDataMgr.Recorver(NeedOEMRepairDiskInfo.Index);
                AppData.BaseDataMgr.Clear();
                // The disk of the operation that ended is not repaired again without a click.
                NeedOEMRepairDiskInfo = null;
                if(!ErrorCode.Success.Equals(recorverErrorCode))
                {
                    // On a failed restore the repair never starts, which stops it running over
                    // half-restored data.
                    AppData.MainWindow.CustomMessageBox.Show(recorverErrorCode.ErrorCodeMessage());
                    return;
                }
            }

            // The error code is reset to Success before each start so an old failure or cancel
            // can't be read back in OnBackToMain.
            AppData.BaseDataMgr.SetShareData(nameof(RepairErrorCode), ErrorCode.Success);
            // The flags are combined, so the operation is marked both as an OEM repair and as
            // continuing a running process.
            AppData.BaseDataMgr.SetShareData(nameof(OperateType), OperateType.OEM分区修复功能 | OperateType.继续正在运行的进程);
            AppData.BaseDataMgr.SetShareData(nameof(CurrHandleInnerProcess), "准备启动OEM分区修复功能");
            AppData.BaseDataMgr.SetShareData(nameof(AppData.MainWindow.CommonOperateLoading.LoadingModel), LoadingModelType.准备operate);
            AppData.BaseDataMgr.SetShareData(nameof(AppData.BaseDataMgr.CanRepairDiskOems), NeedOEMRepairDiskInfo);
            StartOperate(new RepairOemPointPageSwitchInfo() { NeedOEMRepairDiskInfo = NeedOEMRepairDiskInfo });
        }

        /// <summary>
        /// 页面卸载
        /// </summary>
        protected override void OnPageUnLoaded()
        {
            // Detaches the completion handler so an operation ending after the page is gone
            // doesn't call back into it.
            RemoveOperateCompletedHandle();
        }

        /// <summary>
        /// 分区列表同步
        /// </summary>
        protected override void OnUpdateDiskInfo()
        {
            UpdateRepairOemPointMainViewShareData();
        }

        /// <summary>
        /// 分区选中
        /// </summary>
        protected override void OnPartitionSelected(object obj)
        {
            // A null selection or one made while busy is ignored, so a second operation can't
            // start over a running one.
            if (obj == null || IsBusy)
            {
                return;
            }

            AppData.MainWindow.CommonOperateLoading.CommonOperateLoadingShowHandle("当前孔洞启动包制作操作中~");
            SetBusy(true);
            AppData.BaseDataMgr.SetShareData(nameof(AppData.MainWindow.CommonOperateLoading.LoadingModel), LoadingModelType.准备operate);
            // FirstOrDefault gives null when no disk matches the partition's DiskNum, and that
            // null reaches StartOperate as the repair disk.
            AppData.BaseDataMgr.SetShareData(nameof(AppData.BaseDataMgr.NeedPreviewDiskInfo), AppData.BaseDataMgr.DiskInfos.Where(item => item.Index == ((PartitionInfo)obj).OwerDisk.Index).FirstOrDefault());
            AppData.BaseDataMgr.SetShareData(nameof(AppData.BaseDataMgr.NeedPreviewPartitionInfo), obj);
            StartOperate(new RepairOemPointPageSwitchInfo() { NeedOEMRepairDiskInfo = (DiskInfo)AppData.BaseDataMgr.GetShareData(nameof(AppData.BaseDataMgr.NeedPreviewDiskInfo)) });
        }

        /// <summary>
        /// 操作完成
        /// </summary>
        protected override void OnBackToMain(OperateType operateType)
        {
            // Stop and unhook first, so nothing after this step can be reached by the same
            // completion again.
            StopOperate();
            RemoveOperateCompletedHandle();
            AppData.MainWindow.CommonOperateLoading.CommonOperateLoadingHideHandle();
            // The code was written to shared data by the running operation; Success is there only
            // if the repair reported nothing else.
            ErrorCode errorCode = (ErrorCode)AppData.BaseDataMgr.GetShareData(nameof(RepairErrorCode));
            if (ErrorCode.设置共享盘盘符并转移配置文件.Equals(errorCode))
            {
            }
            else if (ErrorCode.用户取消操作.Equals(errorCode))
            {
                // A cancel is saved as OperateType 取消 and, unlike success, leaves this page open.
                AppData.BaseDataMgr.SetShareData(nameof(OperateType), OperateType.取消);

                UpdateRepairOemPointMainViewShareData();
                SetBusy(false);
            }
            else if (operateType.HasFlag(OperateType.OEM分区修复功能))
            {
                if (ErrorCode.Success.Equals(errorCode))
                {
                    // 提示标记PE盘制作成功
                    NeedOEMRepairDiskInfo.ExistOEMPartition = false;
                    AppData.BaseDataMgr.SetShareData(nameof(AppData.BaseDataMgr.OperateMsg), LanguageHandler.GetString(LanguageResType.ErrorTips, @"9fb535e0-278e-4f48-9b1b-6c17777b28fe"));
                    AppData.MainWindow.CustomMessageBox.Show(AppData.BaseDataMgr.OperateMsg);
                    Back2MainPage(MainPageToGoIndex.OEM分区修复完成, isLog: true);
                }
                else
                {
                    // 提示操作失败
                    ResetCurrToMainData(false);
                    AppData.BaseDataMgr.SetShareData(nameof(AppData.BaseDataMgr.OperateMsg), $"{errorCode.ErrorCodeMessage()}");
                    AppData.MainWindow.CustomMessageBox.Show(AppData.BaseDataMgr.OperateMsg);
                }
                UpdateRepairOemPointMainViewShareData();
            }

            // Busy is always cleared here, even for branches that already cleared it or did
            // nothing.
            SetBusy(false);
        }
        #endregion

        #region 按钮事件

        #region 阅读指引
        /// <summary>
        /// 阅读指引
        /// </summary>
        public DelegateCommand ExecuteGoToCommand { get; }

        private void GoToCommand()
        {
            UpdateRepairOemPointSubViewShareData();
            // The main window shows the PE guide; shared data is refreshed first so the new page
            // reads current values.
            MainWindowVM.Instance.Navigate("PEGuide");
        }
        #endregion

        #region 选择分区API
        /// <summary>
        /// 选择分区API
        /// </summary>
        public DelegateCommand ExecuteBackCommand { get; }

        private void BackOperate()
        {
            UpdateRepairOemPointSubViewShareData();
            MainWindowVM.Instance.GoHome();
        }
        #endregion

        #endregion

        #region 操作

        private bool _isBusy;

        private CancellationTokenSource _operateCancel;

        /// <summary>
        /// An operation runs; a second one is not started meanwhile.
        /// </summary>
        public bool IsBusy => _isBusy;

        /// <summary>
        /// The inner process the operation hands over to; kept in the shared data under this name.
        /// </summary>
        public string CurrHandleInnerProcess => AppData.BaseDataMgr.GetShareData(nameof(CurrHandleInnerProcess)) as string;

        /// <summary>
        /// Each start and end of an operation sets this, so the view reads the whole page again:
        /// the view type, the progress and the error code change with it.
        /// </summary>
        public void SetBusy(bool isBusy)
        {
            _isBusy = isBusy;
            RaisePropertyChanged(string.Empty);
        }

        /// <summary>
        /// Without a disk the user picks the OEM partition first. With one, the base library repairs
        /// the disk's OEM partition; when it answers, the error code goes into the shared data and
        /// the completion comes back through OnBackToMain.
        /// </summary>
        private void StartOperate(RepairOemPointPageSwitchInfo switchInfo)
        {
            UpdateRepairOemPointMainViewShareData();
            if (switchInfo.NeedOEMRepairDiskInfo == null)
            {
                RepairOemFucView = RepairOemFucViewType.包含OEM分区盘符选择页面;
                SetBusy(false);
                return;
            }

            NeedOEMRepairDiskInfo = switchInfo.NeedOEMRepairDiskInfo;
            // The Recovery partition the user clicked, else the disk's first one.
            PartitionInfo oemPartition = AppData.BaseDataMgr.NeedPreviewPartitionInfo ?? NeedOEMRepairDiskInfo.Partitions.FirstOrDefault(p => p.Partition_type.HasFlag(PartitionType.Recovery));
            RepairOemFucView = RepairOemFucViewType.RepairOemExecuting;
            RepairProgress = 0;
            RepairProcessNode = CurrHandleInnerProcess;
            SetBusy(true);
            GlobalManager.OnOperateMessageCast += OperateCompletedHandle;

            CancellationTokenSource cancel = _operateCancel = new CancellationTokenSource();
            BaseLibCommunicationSendInfo<RepairOemPipeMsgSendInfo> sendInfo = new BaseLibCommunicationSendInfo<RepairOemPipeMsgSendInfo>
            {
                Request_cmd = (int)PartitionRepairRequestCmdType.RepairOemWinRe,
                Module_id = ModuleIdType.RepairUEFIServiceModuleId,
                Has_data = true,
                Data = new RepairOemPipeMsgSendInfo
                {
                    Disk_number = NeedOEMRepairDiskInfo.Index,
                    Partition_number = oemPartition?.Index
                }
            };
            Task.Run(() =>
            {
                NamePipeBaseLibrary.Instance.SendMsg(sendInfo.Json, out BaseLibCommunicationReceiveInfo result);
                RepairErrorCode = cancel.IsCancellationRequested ? ErrorCode.用户取消操作 : result.Error_code;
                RepairProgress = 100;
                AppData.BaseDataMgr.SetShareData(nameof(RepairErrorCode), RepairErrorCode);
                GlobalManager.OperateMessageCast(OperateType.OEM分区修复功能 | OperateType.Completed);
            });
        }

        /// <summary>
        /// Marks the running operation as stopped: when its answer comes, it reads as cancelled.
        /// </summary>
        private void StopOperate()
        {
            _operateCancel?.Cancel();
            _operateCancel = null;
        }

        private void OperateCompletedHandle(OperateType operateType)
        {
            if (operateType.OperateState == OperateEnum.COMPLETED)
            {
                Application.Current.Dispatcher.Invoke(() => OnBackToMain(operateType));
            }
        }

        private void RemoveOperateCompletedHandle()
        {
            GlobalManager.OnOperateMessageCast -= OperateCompletedHandle;
        }

        /// <summary>
        /// Shares the disks the main view lists: the repaired disk as it now reads, and every disk
        /// with an OEM partition.
        /// </summary>
        private void UpdateRepairOemPointMainViewShareData()
        {
            if (NeedOEMRepairDiskInfo != null)
            {
                NeedOEMRepairDiskInfo = AppData.BaseDataMgr.DiskInfos.FirstOrDefault(d => d.Index == NeedOEMRepairDiskInfo.Index) ?? NeedOEMRepairDiskInfo;
            }
            AppData.BaseDataMgr.SetShareData(nameof(AppData.BaseDataMgr.CanRepairDiskOems), AppData.BaseDataMgr.DiskInfos.Where(d => d.ExistOEMPartition).ToList());
        }

        /// <summary>
        /// Shares the disk and the last message with the sub view shown next.
        /// </summary>
        private void UpdateRepairOemPointSubViewShareData()
        {
            AppData.BaseDataMgr.SetShareData(nameof(AppData.BaseDataMgr.NeedPreviewDiskInfo), NeedOEMRepairDiskInfo);
            AppData.BaseDataMgr.SetShareData(nameof(RepairErrorCode), RepairErrorCode);
        }

        /// <summary>
        /// Ends the operation and shows the main page.
        /// </summary>
        private void Back2MainPage(MainPageToGoIndex goToIndex, bool isLog)
        {
            if (isLog)
            {
                _logger.Info($"{goToIndex}: {AppData.BaseDataMgr.OperateMsg}");
            }
            ResetCurrToMainData(true);
            AppData.ShowMainPage();
        }

        /// <summary>
        /// Puts the screen back to picking a partition; going to the main page also clears the shared
        /// data, while staying keeps it for the message shown next.
        /// </summary>
        private void ResetCurrToMainData(bool isToMain)
        {
            RepairOemFucView = RepairOemFucViewType.包含OEM分区盘符选择页面;
            RepairProgress = 0;
            RepairProcessNode = null;
            if (isToMain)
            {
                AppData.BaseDataMgr.Clear();
                NeedOEMRepairDiskInfo = null;
            }
        }

        #endregion
    }
}
