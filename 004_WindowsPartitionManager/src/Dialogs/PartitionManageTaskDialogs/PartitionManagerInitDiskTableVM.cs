/*
 * Sets a disk's partition table style to MBR or GPT. On confirm, the chosen style is written to
 * the DiskInfo's Dpt_type and to its UpdatePartitionStyle text, and the view moves to the confirm
 * page. Only when IsExecute is true is an init request built and run, with callbacks for progress
 * and for the exit code. Success refreshes the disk layout. Failure maps the code to a message key
 * and exits with that code.
 */
using TS.Language;
using WindowsPartitionManager.Base;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Models.PartitionManagerBaseModel;
using WindowsPartitionManager.Common;

namespace WindowsPartitionManager.Dialogs.PartitionManageTaskDialogs
{
    public class PartitionManagerInitDiskTableVM : PartitionManagerTaskVMBase
    {
        #region Properties
        private DiskInfo _SourceDisk;
        public DiskInfo SourceDisk
        {
            get => _SourceDisk;
            set
            {
                _SourceDisk = value;
                RaisePropertyChanged(nameof(SourceDisk));
            }
        }
        private bool _InitDiskTypeIsMBR;
        public bool InitDiskTypeIsMBR
        {
            get => _InitDiskTypeIsMBR;
            set
            {
                _InitDiskTypeIsMBR = value;
                RaisePropertyChanged(nameof(InitDiskTypeIsMBR));
            }
        }
        /// <summary>
        /// Whether confirming runs the task now; otherwise only the chosen style is recorded.
        /// </summary>
        public bool IsExecute { get; set; }
        #endregion

        #region Implementation
        /// <summary>
        /// is_mbr true selects MBR and false selects GPT. is_execute decides whether confirming
        /// also runs the task.
        /// </summary>
        public PartitionManagerInitDiskTableVM(DiskInfo source_disk, bool is_execute, bool is_mbr)
        {
            IsExecute = is_execute;
            SourceDisk = source_disk;
            InitDiskTypeIsMBR = is_mbr;
        }
        protected override void OnConfirmViewConfirm()
        {
            if (InitDiskTypeIsMBR)
            {
                SourceDisk.Dpt_type = PartitionTableType.PartitionTableType_MBR;
            }
            else
            {
                SourceDisk.Dpt_type = PartitionTableType.PartitionTableType_GPT;
            }
            // Stores the enum name, so the text is never empty after confirm. The format view
            // model treats a non-empty value as a partition table set by a task.
            SourceDisk.UpdatePartitionStyle = SourceDisk.Dpt_type.ToString();
            // The page changes before the IsExecute check, so this happens even when only the
            // style is recorded.
            GoToPageIndex(PartitionManagePageType.OperateConfirm_Page);
            if (IsExecute)
            {
                // The request carries only the device path and the MBR flag.
                BaseLibCommunicationSendInfo<PartitionManagerInitDiskModel> init_disk_send_info = new BaseLibCommunicationSendInfo<PartitionManagerInitDiskModel>()
                {
                    Control_cmd = ControlCmdType.BaseLib_Partition_Manage_Task,
                    Module_id = ModuleIdType.PartitionManager,
                    Data = new PartitionManagerInitDiskModel()
                    {
                        Disk_path = SourceDisk.Device_id,
                        Other_op_info = new InitDiskOtherOpenInfo { Is_mbr = InitDiskTypeIsMBR },
                    },
                };
                SourceDisk.InitDiskVariableInit(init_disk_send_info);
                NotifyProgressViewStatus(0, Language.Translate("Progress.OperationHasBegin"));
                SourceDisk.InitDiskOperate((init_log, progress, speed, log_status) =>
                {
                    // Every log entry is logged, including ones without a status.
                    _logger.Info(init_log);
                    if (log_status != null)
                    {
                        // The translated "initialising disk" message is logged but not shown in
                        // the progress view; all other texts with a status are shown.
                        if(string.Compare(init_log, Language.Translate("BaseLib_OP_UI_Msg_InitializingDisk")) != 0)
                        {
                            NotifyProgressViewInfoLog(progress, speed, $"{init_log}", (LogStatus)log_status);
                        }
                    }
                }, (task_info, exit_code) =>
                {
                    // Only BaseLib_OP_Init_OK counts as success; every other code takes the
                    // failure branch.
                    if (exit_code == FormatErrCode.BaseLib_OP_Init_OK)
                    {
                        SourceDisk.AfterInitDiskRefreshCurrentDiskLayOutView();
                        NotifyProgressViewStatus(100, Language.Translate("Progress.OperationHadCompleted"));
                        ExecuteCompletedToLastOperation();
                        CommonHelper.FrogetTaskPartition(task_info);
                    }
                    else
                    {
                        // The exit code is read as a RetErrCode. The extended-partition-exists
                        // code shows the "PartitionExist" message, and every other code shows
                        // "InitPartition".
                        if(RetErrCode.csPartitionExtendedPartitionExists == (RetErrCode)exit_code)
                        {
                            ExecuteWhenOperateFailed(false, false, "PartitionExist");
                        }
                        else
                        {
                            ExecuteWhenOperateFailed(false, false, "InitPartition");
                        }
                        CommonHelper.FrogetTaskPartition(task_info);
                        // Unlike the fixed format error code, the exit code is passed on as it
                        // came.
                        CommonHelper.ExitAllByErrorCode((ControlCmdType)ErrCodeType.BaseLib_Module_Partition_Manager, (ModuleIdType)ErrCodeType.BaseLib_Module_Partition_Manager, (RetErrCode)exit_code);
                    }
                });
            }
        }
        protected override void OnFailedViewRetry()
        {
        }
        #endregion

        #region Functions
        void ReloadInitialParamsToView()
        {

        }
        bool ValidationSpecialCharacter(DiskInfo e)
        {
            return true;
        }
        #endregion
    }
}
