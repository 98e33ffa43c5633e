using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using WindowsPartitionManager.Models;
using TS.Language;
using TS.MvvmLight.Command;
using WindowsPartitionManager.Models.PartitionManagerBaseModel;

namespace WindowsPartitionManager.Dialogs.PartitionManageTaskDialogs
{
    /// <summary>
    /// 合并扩展分区页面
    /// </summary>
    public partial class PartitionManagerMergePartitionVM : PartitionManagerTaskVMBase
    {
        /// <summary>
        /// 源磁盘信息
        /// </summary>
        public DiskInfo SourceDisk { get; set; }

        /// <summary>
        /// 源分区信息
        /// </summary>
        public PartitionInfo Source { get; set; }

        /// <summary>
        /// 目标磁盘信息
        /// </summary>
        public DiskInfo TargetDisk { get; set; }

        /// <summary>
        /// 目标分区信息
        /// </summary>
        public PartitionInfo Target { get; set; }

        /// <summary>
        /// 新分区大小
        /// </summary>
        public PartitionInfo NewTarget { get; set; }

        /// <summary>
        /// 被合并分区
        /// </summary>
        public List<PartitionInfo> MergePartitions { get; set; }

        /// <summary>
        /// 是否可以合并
        /// </summary>
        public bool EnableMergeChanged { get; set; }

        /// <summary>
        /// 分区下拉框索引号
        /// </summary>
        public int SelectedIndex { get; set; }

        /// <summary>
        /// 下拉框改变触发事件
        /// </summary>
        public DelegateCommand<object> ExecutePartitionSelected
        {
            get;
        }

        /// <summary>
        /// 合并分区是否被选择
        /// </summary>
        public DelegateCommand<object> ExecuteMergePartitionChanged
        {
            get;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="sourceDisk">拖动分区所在磁盘</param>
        /// <param name="sourcePart">拖动的分区</param>
        public PartitionManagerMergePartitionVM(DiskInfo sourceDisk, PartitionInfo sourcePart)
        {
            SourceDisk = sourceDisk;
            Source = sourcePart;

            WindowCommand = new WindowCommandState(this);
            ExecutePartitionSelected = new DelegateCommand<object>(CbMergePartition_Selected);
            ExecuteMergePartitionChanged = new DelegateCommand<object>(AutoMergePartitionStateChanged);
        }

        /// <summary>
        /// 操作页面确认
        /// </summary>
        protected override void OnOperateViewConfirm()
        {
            // Each absorbed partition gets its own CmdRecoverDrive request before the merge
            // request is sent, so the engine sees those requests first.
            MergePartitions?.ForEach(t =>
            {
                BaseLibCommunicationSendInfo<PartitionManagerMergePartitionData> tRemovePartition = new BaseLibCommunicationSendInfo<PartitionManagerMergePartitionData>()
                {
                    Module_id = ModuleIdType.PartitionManager,
                    ForceWork = true,
                    Key = PartitionManagerCommonMethod.GetToken(),
                    Control_cmd = ControlCmdType.CmdRecoverDrive,
                    Has_data = true,
                    Data = new PartitionManagerMergePartitionData
                    {
                        Disk_path = SourceDisk.Device_id,
                        Disk_index = SourceDisk.Index,
                        Dpt_type = SourceDisk.Dpt_type,
                        Other_op_info = new PartitionManagerMergePartitionOperationInfo { Merged_part_info = t }
                    }
                };

                PartitionMessageCommon.SendMessage(tRemovePartition);
            });
            // A Ceph file system is switched to its background variant on NewTarget itself.
            // BuildMergePartitionData sends NewTarget, so the merge request carries
            // CephBackground instead of Ceph.
            if (NewTarget?.System_type == FileSystemType.Ceph)
            {
                NewTarget.System_type = FileSystemType.CephBackground;
            }

            OnConfirmViewConfirm();
        }

        /// <summary>
        /// 确认页面操作下一步
        /// </summary>
        protected override void OnConfirmViewConfirm()
        {
            if (!StartMergePartition())
            {
                ShowMessage(1, PartitionLanguageRes.ProRes.MergePartition, PartitionLanguageRes.ProRes.MergeCoverFail);
            }
        }

        /// <summary>
        /// 核心线程
        /// 执行当前操作流程
        /// </summary>
        protected override void StartExecuteCurrentOperate()
        {
            // While the merge runs, the window can't be closed and cancelling is turned off. These
            // flags are set before the request is sent.
            WindowCommand.CloseWindow = false;

            WindowCommand.CanCancel = false;

            if (!StartMergePartition())
            {
                ShowMessage(1, PartitionLanguageRes.ProRes.MergePartition, PartitionLanguageRes.ProRes.MergeCoverFail);
            }
        }

        /// <summary>
        /// 失败之后
        /// 再次尝试点击事件
        /// </summary>
        protected override void OnFailedViewRetry()
        {
            WindowCommand.CanCancel = false;

            if (!StartMergePartition())
            {
                ShowMessage(1, PartitionLanguageRes.ProRes.MergePartition, PartitionLanguageRes.ProRes.MergeCoverFail);
            }
        }

        /// <summary>
        /// 接收哈勃返回参数记录回显
        /// </summary>
        /// <param name="obj"></param>
        protected override void OnPartitionManagerMessage(BaseLibCommunicationInfo<string> obj)
        {
            KeepReplyState(obj);
            if (obj.Control_cmd == ControlCmdType.CmdMergeDrive)
            {
                if (obj.ParamEventType == ParamEventType.Run)
                {
                    try
                    {
                        // ParamValue is a string. A non-numeric value throws and is only logged,
                        // so the progress keeps its last value and the progress grid is still
                        // shown.
                        ExecuteTaskProgress = Convert.ToInt32(obj.ParamValue);
                    }
                    catch (Exception e)
                    {
                        _logger.Info("PartitionManagerMergePartitionVM -> OnPartitionManagerMessage -> CmdMergeDrive -> ParamEventType -> Run -> ProgressPercent  Exception " + e.Message);
                    }

                    ProgressGrid.SetValue(Grid.VisibilityProperty, Visibility.Visible);

                    if (!string.IsNullOrEmpty(obj.Warning))
                    {
                        OperateWarningMessage = obj.Warning;
                        OperateWarningVisibility = Visibility.Visible;
                    }
                    else
                    {
                        // Hidden, not Collapsed, so the warning area keeps its layout space
                        // between updates.
                        OperateWarningVisibility = Visibility.Hidden;
                    }
                }
                else if (obj.ParamEventType == ParamEventType.Failed)
                {
                    ProgressGrid.SetValue(Grid.VisibilityProperty, Visibility.Hidden);
                    OnFailedViewLoad();

                    // Only the "not enough continuous space" failure gets generated help text.
                    // Other failure items keep whatever help OnFailedViewLoad gave them.
                    foreach (FailedItemListInfo failed in FailedItemLists)
                    {
                        if (failed.FailedItemModuleType == FailedItemModuleType.PartyMergeErrorNoEnoughContinuousSpace)
                        {
                            // Format arguments: {0} is the source partition label, {1} is the
                            // engine's ParamInfoString or the localized Unknown when it is blank,
                            // and {2} is the target's share of the disk in percent with two
                            // decimals, e.g. 12.345 becomes "12.35".
                            failed.FailedItemHelp = string.Format(PartitionLanguageRes.KnowledgeBase.PartyMergeErrorNoEnoughContinuousSpace, Source?.Name, (!string.IsNullOrWhiteSpace(obj.ParamInfoString) ? obj.ParamInfoString : PartitionLanguageRes.ProRes.Unknown), $"{(Target == null || SourceDisk.Total_size == 0 ? 0 : Target.Total_size * 100 / SourceDisk.Total_size):F2}");
                        }
                    }

                    FailedItemGrid?.SetValue(Grid.VisibilityProperty, Visibility.Visible);
                }
                else if (obj.ParamEventType == ParamEventType.Cancel)
                {
                    // A cancel reply reuses the failed view, without the extra help text.
                    ProgressGrid.SetValue(Grid.VisibilityProperty, Visibility.Hidden);
                    OnFailedViewLoad();
                    FailedItemGrid?.SetValue(Grid.VisibilityProperty, Visibility.Visible);
                }
                else if (obj.ParamEventType == ParamEventType.Complete)
                {
                    // After completion, cancelling stays off, so the success view offers no
                    // cancel.
                    WindowCommand.CanCancel = false;

                    OnSuccessViewLoad(PartitionLanguageRes.ProRes.MergeCoverSuccess, PartitionLanguageRes.ProRes.MergePartitionSuccessMessage);
                }
            }
            else if (obj.Control_cmd == ControlCmdType.CmdRecoverDrive)
            {

            }
            else
            {
                _logger.Info("PartitionManagerMergePartitionVM -> OnPartitionManagerMessage NoCommand " + obj.Control_cmd);
            }
        }

        /// <summary>
        /// 关闭页面先询问
        /// </summary>
        protected override void OnCloseView()
        {
            // While progress is visible, closing only asks for confirmation through a Yes/No
            // message, and the window stays open. The window closes only when no operation is
            // showing.
            if (ProgressGrid.IsVisible)
            {
                ShowMessage(0, PartitionLanguageRes.ProRes.CancelMergePartition, PartitionLanguageRes.ProRes.CancelMergeCoverWarning, MessageBoxButton.YesNo, senderButton: ExecutePartitionSelected, isCancel: true);
                return;
            }

            WindowCommand.CloseWindow = true;

            CloseView();
        }

        /// <summary>
        /// 头部分区下拉列表点击事件
        /// </summary>
        /// <param name="e">参数</param>
        private void CbMergePartition_Selected(object e)
        {
            // The command argument is not used; the target is always the partition the dialog was
            // opened with.
            TargetDisk = SourceDisk;
            Target = Source;
        }

        /// <summary>
        /// 合并分区复选框状态改变
        /// </summary>
        /// <param name="e">true || false</param>
        private void AutoMergePartitionStateChanged(object e)
        {
            if (e is bool value)
            {
                if (value)
                {
                    // GetMergePartitions never returns null, so the Count check below is safe.
                    MergePartitions = GetMergePartitions();

                    if (MergePartitions.Count > 0)
                    {
                        // A deep copy, so later edits to NewTarget, such as the Ceph file system
                        // switch, leave Source untouched.
                        NewTarget = Source?.DeepCopy();
                        // The new target takes the merged partition's space, so it differs from
                        // the target (CanGetMergePartition).
                        NewTarget.Total_size += MergePartitions[0].Total_size;
                    }
                    else
                    {
                        NewTarget = null;
                    }
                }
                else
                {
                    // Unchecking resets to an empty list, not null, and drops the planned new
                    // target.
                    MergePartitions = new List<PartitionInfo>();

                    NewTarget = null;
                }
            }
        }

        /// <summary>
        /// 获取需要被合并分区
        /// </summary>
        /// <returns>被合并分区>List</returns>
        private List<PartitionInfo> GetMergePartitions()
        {
            List<PartitionInfo> result = new List<PartitionInfo>();

            // Only partitions after the target that pass CheckCanMerge and are not the host drive
            // are candidates. A null Target or null After gives no candidates.
            List<PartitionInfo> mergeable = Target?.After?.Where(t => CheckCanMerge(t) && !IsHostDrive(t)).ToList();

            // The merge is offered only when exactly one candidate exists. Zero, or two or more,
            // gives an empty result.
            if (mergeable?.Count == 1)
            {
                result.AddRange(mergeable);
            }

            return result;
        }

        /// <summary>
        /// 合并分区
        /// 互操作通信
        /// </summary>
        /// <returns>合并结果</returns>
        public bool StartMergePartition()
        {
            if (!CanGetMergePartition())
            {
                return false;
            }
            IsOperating = true;

            BaseLibCommunicationSendInfo<PartitionManagerMergePartitionData> t = new BaseLibCommunicationSendInfo<PartitionManagerMergePartitionData>()
            {
                Module_id = ModuleIdType.PartitionManager,
                ForceWork = true,
                Key = PartitionManagerCommonMethod.GetToken(),
                Control_cmd = ControlCmdType.CmdMergeDrive,
                Data = BuildMergePartitionData()
            };

            PartitionMessageCommon.SendMessage(t);

            return true;
        }

        /// <summary>
        /// 合并分区
        /// 参数构建
        /// </summary>
        /// <returns>参数</returns>
        private PartitionManagerMergePartitionData BuildMergePartitionData()
        {
            PartitionInfo info = null;

            // Info is filled only when EnableMergeChanged is false: it is a copy of the target
            // with its partition-relevant data cleared, and it is sent as the receiving partition.
            // Otherwise the planned NewTarget (or the live Target) is sent.
            if (!EnableMergeChanged)
            {
                info = Target?.DeepCopy();
                info?.ClearPartitionRelevantInfo();
            }

            return new PartitionManagerMergePartitionData
            {
                Disk_path = SourceDisk.Device_id,
                Disk_index = SourceDisk.Index,
                Dpt_type = SourceDisk.Dpt_type,
                Other_op_info = new PartitionManagerMergePartitionOperationInfo { Receiving_part_info = info ?? NewTarget ?? Target, Merged_part_info = MergePartitions?.FirstOrDefault() }
            };
        }

        /// <summary>
        /// 判断是否可以作为目标分区
        /// </summary>
        /// <param name="e">参数</param>
        /// <returns>true || false</returns>
        private bool CbMergePartition_Intercept(PartitionInfo e)
        {
            // A null partition gives false, because a null comparison with zero is false.
            return e?.Free_size > 0;
        }

        /// <summary>
        /// 主体检测合并分区信息
        /// </summary>
        private void AitCheck()
        {

            // Comparing with true and false makes a null Target, or null flags, fall to the else
            // branch, so merging is disabled.
            if (Target?.OwerDisk?.Dpt_type == PartitionTableType.MBR &&
                Target?.System_type != FileSystemType.Ceph &&
                    Target?.System_type.ToString().Contains("FAT") == false)
            {
                // A missing parent disk counts as zero primary partitions.
                int mbrpartcnt = Target.OwerDisk?.Partitions.Count(e => e.Partition_type.HasFlag(PartitionType.Primary)) ?? 0;
                // Allowed only when the disk has at most four MBR primary partitions and the
                // target is not partition number 4.
                if (mbrpartcnt <= 4 && Target?.Index != 4)
                {
                    EnableMergeChanged = true;
                }
                else
                {
                    EnableMergeChanged = false;
                }
            }
            else
            {
                EnableMergeChanged = false;
            }

        }

        /// <summary>
        /// 判断可以合并分区
        /// </summary>
        /// <param name="p">参数</param>
        /// <returns></returns>
        private bool CheckCanMerge(PartitionInfo p)
        {
            bool result = false;

            // First rule: target and candidate are both non-logical, mergeable, not Ceph, on the
            // same disk, of a defined format, and not a Ceph metadata layout. A null Target makes
            // the first term false.
            result =
                Target?.Partition_type.HasFlag(PartitionType.Logical) == false &&
                    p?.Partition_type.HasFlag(PartitionType.Logical) == false &&
                        PartitionInfo.IsSupportMerge(p) &&
                            p.System_type != FileSystemType.Ceph &&                             // FS 为 5 时需要特殊处理
                                p.OwerDisk == Target.OwerDisk &&
                                    p.System_type != FileSystemType.UnKnown &&                  // 确保 p Target 不变成 UnAllocated
                                        !CephCommon.IsCephPartitionByMetaDataPartition(p, p.After);

            // 后置检测看下后面有无 ceph 如果有那么目标分区可以往后移
            if (!result)
            {
                // Second rule, for a Ceph candidate that is not a Windows system partition and is
                // followed by a Ceph metadata layout.
                result =
                    p != null && PartitionInfo.IsSupportMerge(p) &&
                        p.System_type == FileSystemType.Ceph &&
                            !p.Is_system_partition &&
                                CephCommon.IsCephPartitionByMetaDataPartition(p, p.After);

                if (result)
                {
                    // For a Ceph metadata target, the candidate must share the target's parent
                    // (extended) partition. Otherwise the candidate's parent must be the target.
                    if (Target?.System_type == FileSystemType.CephBackground)
                    {
                        result = CephCommon.ParentPartition(p)?.Id == CephCommon.ParentPartition(Target)?.Id;
                    }
                    else
                    {
                        result = CephCommon.ParentPartition(p)?.Id == Target?.Id;
                    }

                    // If the parent check fails, the candidate still qualifies when it is the
                    // target itself, matched by Id.
                    result = result ?
                        result :
                        Target?.Id == p?.Id;
                }
            }

            return result;
        }

        /// <summary>
        /// 检测目标能否获得合并分区
        /// </summary>
        /// <returns>true || false</returns>
        private bool CanGetMergePartition()
        {
            bool result = false;

            // Mergeable only with exactly one absorbed partition and a NewTarget that differs from
            // Target. A null NewTarget makes the comparison false, so it counts as different.
            if (MergePartitions?.Count == 1)
            {
                if (NewTarget?.DeepEqual(Target) == true)
                {
                    result = false;
                }
                else
                {
                    result = true;
                }
            }
            else
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// 当主分区类型为GPT时，取得相应的分区类型
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private bool UpdateProtectiveMbrInfo(DiskInfo p)
        {
            MbrDiskHeadInfo mbrInfo = (MbrDiskHeadInfo)p.RawMbrInfo;
            // Only slot 4 of the raw MBR is changed, and only when its ActiveFlag holds 0xEE.
            // Otherwise the disk's current MBR info is left as it is.
            if (mbrInfo.partition[4].ActiveFlag == 0xEE)
            {
                // The size is written in MB, truncated to uint.
                mbrInfo.partition[4].LBASize = (uint)(Target.Used_size / 1048576);
                mbrInfo.partition[4].PartitionType = (byte)Target.Origin_partition_type;
                p.CurrMbrInfo = mbrInfo;
            }

            return true;
        }

        private bool IsTargetPartition(PartitionInfo e)
        {
            if (CephCommon.ParentPartition(e) == null)
            {
                // A partition with no parent partition matches the target by ID alone.
                return e.Id == Target.Id;
            }
            else
            {
                PartitionInfo targetLvm = Target;
                if (Target.System_type == FileSystemType.CephBackground)
                {
                    // For a Ceph metadata target, the planned NewTarget is compared instead.
                    targetLvm = NewTarget;
                }
                // Any missing ID or parent means no match, rather than a null dereference.
                if (targetLvm == null || CephCommon.ParentPartition(targetLvm) == null)
                {
                    return false;
                }
                else
                {
                    return e.Id == targetLvm.Id && CephCommon.ParentPartition(e).Id == CephCommon.ParentPartition(targetLvm).Id;
                }
            }
        }
    }
}
