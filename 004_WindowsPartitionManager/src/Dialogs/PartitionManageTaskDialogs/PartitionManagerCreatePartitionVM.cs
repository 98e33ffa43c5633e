using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using TS.MvvmLight.Command;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Models.PartitionManagerBaseModel;
using WindowsPartitionManager.ViewModels;

namespace WindowsPartitionManager.Dialogs.PartitionManageTaskDialogs
{
    /// <summary>
    /// 创建分区的任务VM
    /// </summary>
    public class PartitionManagerCreatePartitionVM : PartitionManagerTaskVMBase
    {
        private bool isInitialized;
        private bool isConfirmed;
        private int taskIndex;
        private bool isRetrying;
        /// <summary>
        /// 创建分区的它分区盘符
        /// </summary>
        private List<string> unallocatedLetters;
        /// <summary>
        /// index
        /// </summary>
        private int selectedIndex;
        /// <summary>
        /// 所选中的磁盘
        /// </summary>
        private DiskInfo sourceDisk;
        /// <summary>
        /// 所选分区
        /// </summary>
        private PartitionInfo sourcePart;
        /// <summary>
        /// 从分区创建新分区
        /// </summary>
        private DiskInfo targetDisk;
        /// <summary>
        /// 从分区创建新分区
        /// </summary>
        private PartitionInfo targetPart;
        /// <summary>
        /// is show special character
        /// </summary>
        private bool hasSpecialCharacter;
        /// <summary>
        /// 需要转换的分区
        /// </summary>
        private List<PartitionManagerConvertPartitionTypeData> convertPartInfos;
        /// <summary>
        /// 已存在的盘符显示
        /// </summary>
        private string convertLetters;

        /// <summary>
        /// 创建分区的它分区盘符
        /// </summary>
        public List<string> UnallocatedLetters
        {
            get => unallocatedLetters;
            set
            {
                unallocatedLetters = value;
                RaisePropertyChanged(() => UnallocatedLetters);
            }
        }
        /// <summary>
        /// index
        /// </summary>
        public int SelectedIndex
        {
            get => selectedIndex;
            set
            {
                selectedIndex = value;
                RaisePropertyChanged(() => SelectedIndex);
            }
        }
        /// <summary>
        /// 所选项目
        /// </summary>
        public DiskInfo SourceDisk
        {
            get => sourceDisk;
            set
            {
                sourceDisk = value;
                RaisePropertyChanged(() => SourceDisk);
            }
        }
        /// <summary>
        /// 所选项目
        /// </summary>
        public PartitionInfo SourcePart
        {
            get => sourcePart;
            set
            {
                sourcePart = value;
                RaisePropertyChanged(() => SourcePart);
            }
        }
        /// <summary>
        /// 从分区创建新分区
        /// </summary>
        public DiskInfo TargetDisk
        {
            get => targetDisk;
            set
            {
                targetDisk = value;
                RaisePropertyChanged(() => TargetDisk);
            }
        }
        /// <summary>
        /// 从分区创建新分区
        /// </summary>
        public PartitionInfo TargetPart
        {
            get => targetPart;
            set
            {
                targetPart = value;
                RaisePropertyChanged(() => TargetPart);
            }
        }
        /// <summary>
        /// is show special character
        /// </summary>
        public bool HasSpecialCharacter
        {
            get => hasSpecialCharacter;
            set
            {
                hasSpecialCharacter = value;
                RaisePropertyChanged(() => HasSpecialCharacter);
            }
        }
        /// <summary>
        /// 需要转换的分区
        /// </summary>
        public List<PartitionManagerConvertPartitionTypeData> ConvertPartInfos
        {
            get => convertPartInfos;
            set
            {
                convertPartInfos = value;
                RaisePropertyChanged(() => ConvertPartInfos);
            }
        }

        /// <summary>
        /// 已存在的盘符显示
        /// </summary>
        public string ConvertLetters
        {
            get => convertLetters;
            set
            {
                convertLetters = value;
                RaisePropertyChanged(() => ConvertLetters);
            }
        }

        /// <summary>
        /// 在线分区空间调整完成
        /// </summary>
        public DelegateCommand ExecuteSpaceAdjustCompleted => new DelegateCommand(OnSpaceAdjustCompleted);

        /// <inheritdoc/>
        public PartitionManagerCreatePartitionVM(DiskInfo sourceDisk, PartitionInfo sourcePart)
        {
            SourceDisk = sourceDisk;
            SourcePart = sourcePart;
            UnallocatedLetters = DiskHelper.GetLogicalDrives();
        }

        protected override void OnOperateViewConfirm()
        {
            // These self-assignments only raise the property change notifications again so the
            // view refreshes before the letters are rebuilt.
            SourceDisk = this.SourceDisk;
            SourcePart = this.SourcePart;

            // The existing-letter text and the special character flag are worked out again each
            // time the operate view is confirmed, because the disk's partitions may have changed
            // since the VM was built.
            RefreshConvertLetters();
        }

        /// <inheritdoc/>
        protected override void OnConfirmViewConfirm()
        {
            //发送执行指令
            this.StartCreatePartition();
        }

        /// <inheritdoc/>
        protected override void OnFailedViewRetry()
        {
            //重试当前
            this.ExecuteRetryCurrent.Execute();
        }

        /// <inheritdoc/>
        protected override void StartExecuteCurrentOperate()
        {
            StartCreatePartition();
        }

        /// <inheritdoc/>
        protected override void OnPartitionManagerMessage(BaseLibCommunicationInfo<string> obj)
        {

        }

        /// <summary>
        /// 在线分区空间调整完成
        /// </summary>
        protected void OnSpaceAdjustCompleted()
        {
            //这里不能主动发执行指令到agent
            SourcePart = SourceDisk?.Partitions?.FirstOrDefault(p => p.IsSelected) ?? SourcePart;
        }

        /// <summary>
        /// 转换分区类型
        /// </summary>
        public void DeleteUnallocated8M()
        {
            // Every field of this conversion is fixed in code, so it always aims at the same disk
            // and partition, whatever disk is selected.
            var send = new BaseLibCommunicationSendInfo<PartitionManagerConvertPartitionTypeData>()
            {
                Data = new PartitionManagerConvertPartitionTypeData()
                {
                    Disk_index = 1,
                    Disk_path = @"\\.\PhysicalDrive1",
                    Other_op_info = new PartitionManagerConvertPartitionTypeOperationInfo { Convert_opt_info = new PartitionManagerConvertOptionInfo { Target_part_type = PartitionManagerConvertTargetPartType.Logical } },
                }
            };
            ExecutePartitionManagerCommand(send, null, null, null);
        }

        /// <summary>
        /// 验证分区偏移到扇区
        /// </summary>
        public void CheckPartitionOffsetSize()
        {
        }

        /// <summary>
        /// 开始创建分区
        /// </summary>
        public void StartCreatePartition()
        {
            // With no disk there is nothing to build a command from, so the step quietly does
            // nothing.
            if (SourceDisk == null) return;

            // Only letters that are neither null nor empty count as used, so partitions without a
            // letter never remove anything from the free list.
            var usedLetters = SourceDisk.Partitions.Select(p => p.Mount_point).Where(p => !string.IsNullOrEmpty(p)).ToList();
            // If removing the used letters leaves no free letter, nothing is sent to the agent and
            // the method returns silently.
            if (RemoveUsedLetters(usedLetters)) return;

            //1.下边下发指令
            var send = new BaseLibCommunicationSendInfo<PartitionManagerCreatePartitionData>()
            {
                Data = BuildCreatePartitionData()
            };

            //startIndicators在PartitionManagerParseData设置了，所以这里为空
            ExecutePartitionManagerCommand(send, null,
            () =>
            {
                // The second callback runs after the agent command, and the factory returns a new
                // VM on the same disk and partition, so a repeat of this step starts again from
                // the original selection rather than from this instance's state.
                ShowFullScreenAgreeView(PartitionManagerViewSource.OperateCompleted);
            }, () => new PartitionManagerCreatePartitionVM(this.SourceDisk, this.SourcePart));
        }

        /// <summary>
        /// 选择的磁盘中已经使用的盘符
        /// </summary>
        /// <param name="usedLetters"></param>
        /// <returns></returns>
        private bool RemoveUsedLetters(List<string> usedLetters)
        {
            // When UnallocatedLetters is already set, this list is the same instance and is
            // changed in place; it is reassigned below so that the property change notification is
            // still raised.
            var letters = UnallocatedLetters ?? new List<string>();
            //将已经使用的先删除.
            foreach (var s in usedLetters)
            {
                if (s == null) continue;
                // Only an exact string match is removed; a letter written in another form, such as
                // without the colon, stays in the list.
                letters.Remove(s);
            }
            UnallocatedLetters = letters;
            // True means no drive letter is left to assign. An unset list counts as empty, so the
            // caller also stops before UnallocatedLetters has ever been filled.
            return UnallocatedLetters.Count() == 0;
        }

        /// <summary>
        /// 获取自动编号名称
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private string GetAutoVolumeName(int index)
        {
            string text = null;
            // Simplified and traditional Chinese share the default branch, so any language other
            // than English gets the Chinese form, for example index 2 gives "2小分区" and English
            // gives "Volume 2".
            switch (LangSettingHelper.CurrentLangType)
            {
                case TS.Language.LangType.English:
                    text = $"Volume {index}";
                    break;
                case TS.Language.LangType.SimpleChinese:
                case TS.Language.LangType.TraditionalChinese:
                default:
                    text = $"{index}小分区";
                    break;
            }
            return text;
        }

        /// <summary>
        /// 添加转换的分区到数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private void AddConvertPartition(PartitionManagerConvertPartitionTypeData data)
        {
            // Any earlier entry for the same disk and target offset is dropped first, so each
            // partition has at most one conversion and the latest call wins. A new list is
            // assigned so the binding sees the change.
            var list = ConvertPartInfos?.Where(item => !(item.Disk_index == data.Disk_index && item.Other_op_info?.Convert_opt_info?.Target_offset == data.Other_op_info?.Convert_opt_info?.Target_offset)).ToList()
                       ?? new List<PartitionManagerConvertPartitionTypeData>();
            list.Add(data);
            ConvertPartInfos = list;
        }

        /// <summary>
        /// 设置已存在的盘符
        /// </summary>
        private void RefreshConvertLetters()
        {
            var letters = SourceDisk?.Partitions?.Select(item => item.Mount_point).Where(item => !string.IsNullOrEmpty(item)).ToList();
            // With several lettered partitions the text reads, for example, "C:, D:". With none,
            // or with no disk, it is the empty string.
            ConvertLetters = letters == null || letters.Count == 0 ? string.Empty : string.Join(", ", letters);
            // Colon and backslash are allowed because a letter may be written as "C:" or "C:\";
            // any other character that is not a letter or digit sets the flag. A null letter gives
            // false.
            HasSpecialCharacter = SourcePart?.Mount_point == null ? false : SourcePart.Mount_point.Any(c => !char.IsLetterOrDigit(c) && c != ':' && c != '\\');
        }

        /// <summary>
        /// 创建分区的命令适配
        /// </summary>
        /// <returns></returns>
        private PartitionManagerCreatePartitionData BuildCreatePartitionData()
        {
            // With no source partition selected, the new partition spans the disk's usable space;
            // the disk identity and table fields always come from SourceDisk.
            PartitionInfo operateInfo = SourcePart != null ? CreateTargetPartition(SourcePart.Disk_offset, (long)SourcePart.Total_size) : CreateTargetPartition(SourceDisk.Usable_start_offset, SourceDisk.Usable_end_offset - SourceDisk.Usable_start_offset);
            return new PartitionManagerCreatePartitionData()
            {
                Other_op_info = new PartitionManagerCreatePartitionOperationInfo { Target_part_info = operateInfo },
                Disk_path = SourceDisk.Device_id,
                Disk_index = SourceDisk.Index,
                Dpt_type = SourceDisk.Dpt_type,
            };
        }

        /// <summary>
        /// The partition to create: the space from the offset, an NTFS volume with the chosen free
        /// letter and the next automatic name.
        /// </summary>
        private PartitionInfo CreateTargetPartition(long offset, long size)
        {
            int index = SourceDisk.Partitions.Count(p => p.Partition_type != PartitionType.Unallocated) + 1;
            TargetDisk = SourceDisk;
            TargetPart = new PartitionInfo
            {
                Id = Guid.NewGuid(),
                Disk_offset = offset,
                Actual_size = size,
                Total_size = size,
                Free_size = size,
                Index = index,
                Name = GetAutoVolumeName(index),
                Mount_point = UnallocatedLetters[SelectedIndex],
                System_type = FileSystemType.NTFS,
                Partition_type = SourceDisk.Dpt_type == PartitionTableType.GPT ? PartitionType.GPT : PartitionType.Primary,
                OwerDisk = SourceDisk,
                IsNewCreatePart = true
            };
            return TargetPart;
        }

        /// <summary>
        /// Sends the command to the base library: a create, or the conversion of a partition's
        /// type. The reply goes to onReply; a task that ended well to onCompleted, one that failed
        /// to the failed view, and retry builds the view model a retry starts from.
        /// </summary>
        private void ExecutePartitionManagerCommand<T>(BaseLibCommunicationSendInfo<T> send, Action<BaseLibCommunicationReceiveInfo> onReply, Action onCompleted, Func<PartitionManagerCreatePartitionVM> retry)
        {
            retryFactory = retry;
            StartExecuteCurrentOperateBase();
            PartitionManagerRequestCmdType cmd = send.Data is PartitionManagerConvertPartitionTypeData ? PartitionManagerRequestCmdType.ConvertPartitionType : PartitionManagerRequestCmdType.CreatePartition;
            CommunicateBaseLib.SendPartitionManagerRequest(cmd, send, reply =>
            {
                onReply?.Invoke(reply);
                if (CommunicateBaseLib.IsSuccess(reply))
                    onCompleted?.Invoke();
                else
                    ExecuteWhenOperateFailed(false, false, reply?.ExceptionMessage ?? $"{reply?.Status} {reply?.Error_code}");
            });
        }

        private Func<PartitionManagerCreatePartitionVM> retryFactory;

        private void StartExecuteCurrentOperateBase()
        {
            ViewType = PartitionManagerViewType.Excuting;
            base.StartExecuteCurrentOperate();
        }

        /// <summary>
        /// The view the dialog shows when a create has ended.
        /// </summary>
        private void ShowFullScreenAgreeView(PartitionManagerViewSource source)
        {
            if (source == PartitionManagerViewSource.OperateCompleted)
                ExecuteCompletedToLastOperation();
        }

        /// <summary>
        /// Retries from a new view model of the same disk and partition: the dialog shows it and
        /// it runs the create.
        /// </summary>
        public DelegateCommand ExecuteRetryCurrent => new DelegateCommand(() =>
        {
            PartitionManagerCreatePartitionVM next = retryFactory?.Invoke() ?? this;
            next.DialogCallback = DialogCallback;
            next.PartitionManageGaContext = PartitionManageGaContext;
            Window window = GetTaskbarFlashWindow();
            if (window != null)
                window.DataContext = next;
            next.StartCreatePartition();
        });

        /// <summary>
        /// 获取是否需要调整TrimEnable
        /// </summary>
        /// <param name="disk"></param>
        /// <returns></returns>
        private bool NeedAdjustTrimEnable(DiskInfo disk)
        {
            //传入的磁盘没有数据
            if (disk == null) return false;

            //未分配空间无法调整
            if (TargetPart.Partition_type == PartitionType.Unallocated) return false;

            return disk.Is_support_trim;
        }
    }
}
