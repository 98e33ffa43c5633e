/*
 * Formats one partition of a disk and keeps the disk's partition list in step with the task. On
 * confirm, a thread-pool task checks the label against the chosen file system and builds a request
 * with the quick-format flag, label, file system and disk identity. It then puts a new target
 * partition in the source partition's place in SourceDisk.Partitions and starts execution.
 * StartExecuteCurrentOperate moves to the progress page and runs the format; its callbacks stream
 * log lines and handle cancel, success or failure. On failure the source partition is put back.
 * The constructor must set SourceDisk and SourcePart, since the confirm path dereferences both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using TS.Language;
using WindowsPartitionManager.Base;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Models.PartitionManagerBaseModel;
using NLog;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Common;

namespace WindowsPartitionManager.Dialogs.PartitionManageTaskDialogs
{
    public class PartitionManagerFormatPartitionVM : PartitionManagerTaskVMBase
    {
        #region Propperties  
        /// <summary>
        /// Rewritten on each label check, before the length test, so it reflects only forbidden
        /// characters. Change notification lets bound views refresh.
        /// </summary>
        private bool _HasSpecialCharacter = false;
        public bool HasSpecialCharacter
        {
            get => _HasSpecialCharacter;
            set
            {
                _HasSpecialCharacter = value;
                RaisePropertyChanged(nameof(HasSpecialCharacter));
            }
        }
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
        /// <summary>
        /// Replaced with a fresh PartitionInfo on every confirm that passes validation, and looked
        /// up by reference-equal position in the partition list.
        /// </summary>
        private PartitionInfo _TargetPart;
        public PartitionInfo TargetPart
        {
            get => _TargetPart;
            set
            {
                _TargetPart = value;
                RaisePropertyChanged(nameof(TargetPart));
            }
        }        
        private PartitionInfo _SourcePart;
        public PartitionInfo SourcePart
        {
            get => _SourcePart;
            set
            {
                _SourcePart = value;
                RaisePropertyChanged(nameof(SourcePart));
            }
        }        
        #endregion

        #region Implementation  
        /// <summary>
        /// The property initializer of FileSystemItems runs before this body, so index 0 (NTFS)
        /// exists here. ValidationLabelName reads SelectedItemFileSytem and would throw if it were
        /// still null.
        /// </summary>
        public PartitionManagerFormatPartitionVM(DiskInfo source_disk, PartitionInfo source_part)
        {
            SelectedItemFileSytem = FileSystemItems[0];
            SourcePart = source_part;
            SourceDisk = source_disk;
        }
        protected override void OnOperateViewConfirm()
        {
            // All of the confirm work runs off the UI thread, so partition list edits go through
            // RunOnUiThread in ReplacePartition. A label that fails validation ends the task here,
            // and only HasSpecialCharacter changes.
            Task.Run(() =>
            {
                if (ValidationLabelName())
                {
                    // The target PartitionInfo in Other_op_info carries only the label and the
                    // file system type. The disk is identified by its device id, index and
                    // partition table type.
                    BaseLibCommunicationSendInfo<PartitionManagerFormatPartitionData> format_send_info = new BaseLibCommunicationSendInfo<PartitionManagerFormatPartitionData>()
                    {
                        Control_cmd = ControlCmdType.BaseLib_Partition_Manage_Task,
                        Module_id = ModuleIdType.PartitionManager,
                        Data = new PartitionManagerFormatPartitionData()
                        {
                            Other_op_info = new PartitionManagerFormatPartitionOperationInfo { Is_quick_format = IsQuickFormat,
                            Target_part_info = new PartitionInfo { Name = LabelNameText,
                            System_type = SelectedItemFileSytem.FileSystemType } },
                            Disk_path = SourceDisk.Device_id,
                            Disk_index = SourceDisk.Index,
                            Dpt_type = SourceDisk.Dpt_type,
                        },
                    };
                    // Order matters: the target is initialised from the source disk, the source
                    // partition and the request before it replaces the source in the list and
                    // before execution reads it.
                    TargetPart = new PartitionInfo();
                    TargetPart.FormatPartitionVariableInit(SourceDisk, SourcePart, format_send_info);
                    AddTargetPartitionToCurrentDisk();
                    StartExecuteCurrentOperate();
                }
            });
        }
        protected override void OnConfirmViewConfirm()
        {
        }
        protected override void StartExecuteCurrentOperate()
        {
            // The second argument is true when an earlier task, such as disk initialisation, has
            // set the disk's UpdatePartitionStyle.
            TargetPart.ModifyRelatedLogicParition(TargetPart, IsTask2DTaskPartitionTable(SourceDisk));
            // The virtual disk layout is regenerated only for detach tasks.
            if (MainVirtualDiskVM.IsDetachTask)
            {
                MainVirtualDiskVM.GenerateVirtualDiskLayOut();
            }
            GoToPageIndex(PartitionManagePageType.Operate_Progress_Page);
            NotifyProgressViewStatus(0, Language.Translate("Progress.OperationHasBegin"));
            // First callback: progress reports. Entries with a null log_status are dropped and not
            // shown.
            TargetPart.FormatPartitionInvokeOperate((exec_bytes, progress, speed, log_text, log_status) =>
            {
                if (log_status != null)
                {
                    NotifyProgressViewInfoLog(progress, speed, $"{log_text}", (LogStatus)log_status);
                }
            },
            (taskInfo, is_cancel, fail_code) =>
            {
                // Logs the cancel flag and the raw return code before any branch is taken.
                _logger.Info(string.Format("PartMgrFormatPart ExctCallback 是否撤销:{0} 返回码{1}", is_cancel, fail_code));
                // A cancel is reported with the progress unchanged and then goes to
                // OnTaskFinished(Stop). It returns before the success and failure branches run.
                if (is_cancel)
                {
                    ExecuteWhenOperateCancel(Language.Translate("ProgressCancel"), LogStatus.Msg_Cancel);
                    return;
                }
                // Success needs a task record and a code that IsFailedCodeCancelTask rejects. If
                // taskInfo is null, the failure branch reports the generic
                // BaseLib_OP_Format_Failed code.
                if (taskInfo != null && !CommonHelper.IsFailedCodeCancelTask((FormatErrCode)fail_code))
                {
                    NotifyProgressViewInfoLog(100, 0, Language.Translate("Progress.OperationHadCompleted"), LogStatus.Msg_Success);
                    // Before the operation is marked complete, the partition with the target's
                    // Uuid takes over the mount point of the partition with the source's Uuid.
                    AfterFinishOperateModifyLogicalDriveLetterInfo(MainVirtualDiskVM.VirtualDiskDataManager.PartMgrDiskDataMgrInstance, SourcePart.Uuid, TargetPart.Uuid);
                    ExecuteCompletedToLastOperation();
                    CommonHelper.FrogetTaskPartition(taskInfo);
                }
                else
                {
                    // Failure: report the code and drop the task record if there is one. Then the
                    // source partition goes back into the list, and everything exits with the
                    // format error code.
                    if (taskInfo != null)
                    {
                        ExecuteWhenOperateFailed(false, false, fail_code.ToString());                        
                        CommonHelper.FrogetTaskPartition(taskInfo);
                    }
                    else
                    {
                        ExecuteWhenOperateFailed(false, false, FormatErrCode.BaseLib_OP_Format_Failed.ToString());
                    }
                    ReverseOperationWhenCurrentTaskFailed(TargetPart);
                    CommonHelper.ExitAllByErrorCode((ControlCmdType)ErrCodeType.BaseLib_Module_Partition_Manager, (ModuleIdType)ErrCodeType.BaseLib_Module_Partition_Manager, RetErrCode.csErrPartModeFormat);
                }
            });
        }
        protected override void OnFailedViewRetry()
        {
            
        }
        #endregion

        #region Functions
        private void ReloadInitialParamsToView()
        {
            
        }
        private bool ValidationSpecialCharacter(DiskInfo e)
        {
            return true;
        }
        private bool ValidationFileSystem(PartitionInfo e)
        {
            return true;
        }
        #endregion

        #region Members of the format task
        private string labelNameText;
        /// <summary>
        /// Characters a label may not contain, whatever the file system. The array is static and
        /// shared by all instances.
        /// </summary>
        private static readonly char[] labelInvalidChars = "*?/\\|.,;:+=[]<>\"".ToCharArray();

        /// <summary>
        /// The label the formatted partition gets.
        /// </summary>
        public string LabelNameText
        {
            get => labelNameText;
            set
            {
                labelNameText = value;
                RaisePropertyChanged(nameof(LabelNameText));
            }
        }

        /// <summary>
        /// Defaults to a quick format and is sent as Is_quick_format.
        /// </summary>
        public bool IsQuickFormat { get; set; } = true;

        /// <summary>
        /// The file systems a partition can be formatted with, and the chosen one.
        /// </summary>
        public List<FileSystemItem> FileSystemItems { get; } = new List<FileSystemItem>
        {
            new FileSystemItem(FileSystemType.NTFS), new FileSystemItem(FileSystemType.FAT32), new FileSystemItem(FileSystemType.exFAT)
        };

        /// <summary>
        /// Raises no change notification; the constructor sets it to the first entry.
        /// </summary>
        public FileSystemItem SelectedItemFileSytem { get; set; }

        /// <summary>
        /// Wraps a FileSystemType so a list can show it; ToString returns the enum name, for
        /// example "FAT32".
        /// </summary>
        public class FileSystemItem
        {
            public FileSystemItem(FileSystemType type)
            {
                FileSystemType = type;
            }

            public FileSystemType FileSystemType { get; }

            public override string ToString()
            {
                return FileSystemType.ToString();
            }
        }

        /// <summary>
        /// A label holds at most 32 characters on NTFS and 11 on FAT and exFAT, and none of
        /// * ? / \ | . , ; : + = [ ] &lt; &gt; ".
        /// </summary>
        private bool ValidationLabelName()
        {
            // A null label counts as empty, which has no forbidden characters and length 0, so it
            // passes.
            string label = LabelNameText ?? string.Empty;
            HasSpecialCharacter = label.IndexOfAny(labelInvalidChars) >= 0;
            // The length limit is 32 for NTFS and 11 otherwise. Example: "MY_BACKUP_DISK" (14
            // characters) passes on NTFS but fails on FAT32. "a.b" fails on every file system
            // because of the dot.
            return !HasSpecialCharacter && label.Length <= (SelectedItemFileSytem.FileSystemType == FileSystemType.NTFS ? 32 : 11);
        }

        /// <summary>
        /// The disk shows the formatted partition in place of the source.
        /// </summary>
        private void AddTargetPartitionToCurrentDisk()
        {
            ReplacePartition(SourcePart, TargetPart);
        }

        /// <summary>
        /// The task failed: the disk shows the source partition again.
        /// </summary>
        private void ReverseOperationWhenCurrentTaskFailed(PartitionInfo target)
        {
            ReplacePartition(target, SourcePart);
        }

        private void ReplacePartition(PartitionInfo shown, PartitionInfo next)
        {
            RunOnUiThread(() =>
            {
                // If shown is not in the list, IndexOf gives -1 and the list is left unchanged.
                // Otherwise next takes the same slot, so the partition order is kept.
                int index = SourceDisk.Partitions.IndexOf(shown);
                if (index >= 0)
                    SourceDisk.Partitions[index] = next;
            });
        }

        /// <summary>
        /// Whether a task has set the disk's partition table.
        /// </summary>
        private bool IsTask2DTaskPartitionTable(DiskInfo disk)
        {
            // A null or empty style means no task has set the partition table.
            return !string.IsNullOrEmpty(disk.UpdatePartitionStyle);
        }

        /// <summary>
        /// The task was cancelled: the text is shown and the failed view follows.
        /// </summary>
        private void ExecuteWhenOperateCancel(string text, LogStatus status)
        {
            // The progress stays at its current value with speed 0. OnTaskFinished runs on the UI
            // thread because the callback may arrive on another thread.
            NotifyProgressViewInfoLog(ExecuteTaskProgress, 0, text, status);
            RunOnUiThread(() => OnTaskFinished(ErrorCode.Stop));
        }

        /// <summary>
        /// The partition with the target token gets the drive letter the source token's partition
        /// has.
        /// </summary>
        private void AfterFinishOperateModifyLogicalDriveLetterInfo(DiskInfoCollection disks, string sourceToken, string targetToken)
        {
            // Searches every disk for the first partition with the source token. If none matches,
            // letter is null and the targets get a null mount point.
            string letter = disks.Disks.SelectMany(d => d.Partitions).FirstOrDefault(p => p.Uuid == sourceToken)?.Mount_point;
            // Every partition on any disk with the target token is updated, not just the first.
            foreach (PartitionInfo part in disks.Disks.SelectMany(d => d.Partitions).Where(p => p.Uuid == targetToken))
            {
                part.Mount_point = letter;
            }
        }
        #endregion
    }
}
