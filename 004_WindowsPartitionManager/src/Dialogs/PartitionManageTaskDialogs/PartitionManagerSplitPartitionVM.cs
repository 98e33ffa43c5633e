using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using TS.MvvmLight.Command;
using TSGetTransitionProcessSoftware.Core.Common;
using WindowsPartitionManager.Communications;
using WindowsPartitionManager.Controls.TipMessageBox;
using WindowsPartitionManager.Language;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Extensions;
using WindowsPartitionManager.Models.PartitionManagerBaseModel;

namespace WindowsPartitionManager.Dialogs.PartitionManageTaskDialogs
{
    public class PartitionManagerSplitPartitionVM : PartitionManagerTaskVMBase
    {
        //任务Id，用户界面显示使用
        public int TaskId { get; set; }

        public DiskInfo SourceDisk { get; set; }

        public PartitionInfo Source { get; set; }
        public DiskInfo TargetDisk { get; set; }

        public PartitionInfo Target { get; set; }

        public PartitionInfo NewTarget { get; set; }

        //转换分区操作信息
        public List<ConvertPartInfo> ConvertPartInfos { get; set; }

        
        public bool IsNativeTask { get; set; }

        public bool IsCanConvert { get; set; }

        public string ConvertLetter { get; set; }

        public List<string> UnallocatedLetters { get; set; }

        public int SelectedIndex { get; set; }

        //判断选择的盘符是否是特殊字符
        public bool HasSpecialCharacter { get; set; }

        //图形化窗体构造
        public PartitionManagerSplitPartitionVM(DiskInfo sourceDisk, PartitionInfo sourcePart)
        {
            SourceDisk = sourceDisk;
            Source = sourcePart;
            // Target and NewTarget are copies made with CopyPartitionInfo, so the split values can
            // be computed on Target. The log call afterwards reads Target's values as they stand
            // at construction.
            Target = Source.CopyPartitionInfo();
            NewTarget = Target.CopyPartitionInfo();
            // Logs disk geometry, the source partition and Target's computed split values as
            // HTML-like dt/dd fragments. The dynamic state is included only for dynamic disks, and
            // the partition type only for non-dynamic ones. Error fields are written only when
            // non-empty.
            AppLogRecord.Log(new AppLogModuleAnonymous("分割操作", $"分割磁盘{SourceDisk.Number}的分区{Source.Number}", "\r\n<dt><dd>磁盘路径:" + SourceDisk.DeviceID + ";</dd><dd>磁盘总容量:" + StringConverter.ToSizeString(SourceDisk.TotalSize) + ";</dd><dd>磁盘总柱面数:" + SourceDisk.NumberOfCylinders + ";</dd><dd>每道扇区数:" + SourceDisk.NumberOfSectorsPerTrack + ";</dd><dd>每磁道字节数:" + SourceDisk.NumberOfBytesPerSector + ";</dd><dd>磁盘是否是动态磁盘:" + SourceDisk.IsDynamicPType + ";</dd>" + "<dd>磁盘类型:" + SourceDisk.PartitionTableString + ";</dd>" + (SourceDisk.IsDynamicPType ? "<dd>动态磁盘状态:" + SourceDisk.DynamicPTypeString + ";</dd>" : "") + "</dt>" + "<hr/>" + "<dt><dd>分区路径:" + Source.VolumeName + ";</dd><dd>卷标:" + Source.VolumeLabel + ";</dd><dd>盘符:" + String.Join(",", Source.VirtualMemoryLetter.Select(i => i)) + ";</dd><dd>分区大小:" + StringConverter.ToSizeString(Source.FillPartitionSize) + ";</dd>" + "<dd>分区起始扇区:" + Source.CurrentInfo.SectorPosition + ";</dd>" + "<dd>分区起始柱面:" + Source.CurrentInfo.CylinderPosition + ";</dd>" + "<dd>文件系统类型:" + Source.FileSystemType + ";</dd>" + (SourceDisk.IsDynamicPType ? "" : "<dd>分区类型:" + Source.PartitionTypeString + ";</dd>") + "<dd>是否是EFI:" + Source.Winre.IsEfi + ";</dd>" + "<dd>是否是恢复分区:" + Source.Winre.IsRecover + ";</dd>" + "<dd>是否是GPT保留分区:" + Source.Winre.IsGptReserved + ";</dd></dt>" + "\r\n<dt><dd>压缩比率:" + Target.CompressRatio + ";</dd>" + "<dd>压缩后可用大小:" + StringConverter.ToSizeString(Target.CompressSize) + ";</dd>" + "<dd>清除空闲空间比率:" + Target.FreeSpaceRate + ";</dd>" + "<dd>最小可清除空闲大小:" + StringConverter.ToSizeString(Target.MinFreeSpace) + ";</dd>" + "<dd>整理碎片比率:" + Target.SortRate + ";</dd>" + "<dd>最小整理大小:" + StringConverter.ToSizeString(Target.AllowSortSize) + ";</dd>" + "<dd>自定义每1%值对应大小:" + StringConverter.ToSizeString(Target.CustomSizeValue) + ";</dd>" + "<dd>最小可压缩率:" + Target.MinCompressRatio + ";</dd>" + "<dd>占用磁盘空间比例:" + Target.OccupyDiskRatio + ";</dd>" + "<dd>占用磁盘空间大小:" + StringConverter.ToSizeString(Target.OccupyDiskSize) + ";</dd>" + "<dd>磁盘总大小:" + StringConverter.ToSizeString(Target.TotalSpace) + ";</dd>" + "<dd>磁盘可用大小:" + StringConverter.ToSizeString(Target.AvailableFreeSpace) + ";</dd>" + "<dd>理论上分割后大分区至少剩余空间大小:" + StringConverter.ToSizeString(Target.MinExistSpace) + ";</dd>" + "<dd>理论分割前可用空间大小:" + StringConverter.ToSizeString(Target.CanSplitSpace) + ";</dd>" + "<dd>实际分割前磁盘可用空间大小:" + StringConverter.ToSizeString(Target.ActualCanSplitSpace) + ";</dd>" + "<dd>能够分割出的新分区大小:" + StringConverter.ToSizeString(Target.MaxCanSplitSize) + ";</dd>" + "<dd>本次要分割出的新分区大小:" + StringConverter.ToSizeString(Target.CanSplitSize) + ";</dd>" + "<dd>分割情况:" + Target.SplitPartitionCase + ";</dd>" + (String.IsNullOrEmpty(Target.ServerCalculateErrorInfo) ? "" : ("<dd>服务端计算错误信息:" + Target.ServerCalculateErrorInfo + ";</dd>")) + (String.IsNullOrEmpty(Target.CalculateErrorInfo) ? "" : ("<dd>客户端计算错误信息:" + Target.CalculateErrorInfo + ";</dd>")) + "</dt>"));
        }


        /// <summary>
        /// 切换到操作界面操作函数
        /// </summary>
        protected override void OnOperateViewConfirm()
        {
            // Candidates are other partitions on the same disk, excluding the source by volume
            // name, with free space above zero and an NTFS file system. With none, a prompt is
            // shown and the screen stays as it is.
            var list = GetCanOccupyDiskSpacePartitions();
            if (list.Count < 1)
            {
                //提示没有剩余空闲空间的分区，无法完成分割
                PartitionManagerTipView.ShowPartitionManagerLocalMessage(
                    Messages.PartitionManagerSplitPartitionNoSpeceTipText, AppLanguages.AppLanguageData.MainOperateSureText,
                    null,
                    Messages.PartitionManagerImportTipText, AppHelper.PartitionManagerView);
                return;
            }
            //切换UI界面
            WhatUi = PartitionManagerSplitPartUi.OperateUi;
        }

        /// <summary>
        /// 切换到确认界面函数
        /// </summary>
        protected override void OnConfirmViewConfirm()
        {
            QueryCompressed(Target);
        }


        /// <summary>
        /// 开始执行当前操作函数
        /// </summary>
        protected override void StartExecuteCurrentOperate()
        {
            //执行分割分区函数
            if (StartSplitPartition())
            {
                IsFinished = true;
            }
            else
            {
                // The failure prompt appears only when TipMessageControl is set.
                if (TipMessageControl != null)
                    PartitionManagerTipView.ShowPartitionManagerLocalMessage(
                        Messages.PartitionManagerSplitPartitionFailedTipText, Messages.MainSysOperateRetryText, null,
                        Messages.PartitionManagerTaskCancelText, AppHelper.PartitionManagerView);
            }
        }
        //失败界面点击重试回调函数
        protected override void OnFailedViewRetry()
        {
            // A retry reruns the whole split request, including switching back to the start
            // screen.
            StartExecuteCurrentOperate();
        }


        //接受到操作消息回调函数
        protected override void OnPartitionManagerMessage(BaseLibCommunicationInfo<string> obj)
        {
            switch (obj.ControlType)
            {
                case ControlCmdType.ContextMenu:
                    switch (obj.ModuleId)
                    {
                        case ModuleIdType.Return:
                            // A false or unparsable Return payload runs the split directly. A true
                            // payload queues it as a task instead.
                            if (!obj.Data.AsBoolean())
                                SendControlMessage(PartitionManagerWinMessengerType.ExecuteSplitPartition);
                            else
                                SendControlMessage(PartitionManagerWinMessengerType.AddTask);
                            break;
                    }
                    break;
            }
        }

        //执行检查分区占用情况回调
        private void CheckPartOccupyVmemory()
        {
            //向客户端发送检查分区占用情况操作消息
            var data = new BaseLibCommunicationSendInfo<PartitionManagerCheckPartOccupyVmemoryData>
            {
                ControlType = ControlCmdType.Operate,
                ModuleId = ModuleIdType.CheckPartOccupyVmemory,
                Code = 0,
                Data = new PartitionManagerCheckPartOccupyVmemoryData
                {
                    TargetVolumeName = Target.VolumeName,
                    Type = 4
                }
            };
            AppHelper.SendPartitionManagerMessage(data.ToJsonString(), (msg) =>
            {
                SetExecuteState(false);
                // A null reply is marked as a failed result, and the retry prompt below still
                // appears.
                if (msg == null)
                {
                    SetResultState(false);
                }
                else
                {
                    var info = msg.JsonStringToObject<BaseLibCommunicationInfo<DateTime>>();
                    switch (info.ControlType)
                    {
                        case ControlCmdType.OperateResult:
                            switch (info.ModuleId)
                            {
                                case ModuleIdType.CheckPartOccupyVmemory:
                                    // Code 0 here is treated as an abnormal check result and ends
                                    // on the result screen with failure.
                                    if (info.Code == 0)
                                    {
                                        AppHelper.PartitionManagerView.Dispatcher.Invoke(delegate
                                        {
                                            //尝试切换到顶层窗负责的界面
                                            AppHelper.PartitionManagerView.Show();
                                            //检查结果不正常
                                            SetResultState(false);

                                            //切换到检查修复结果界面
                                            WhatUi = PartitionManagerSplitPartUi.OperateEndUi;
                                            //取消标志
                                            AppStopSignal = false;
                                        });
                                        return;
                                    }
                                    break;
                            }
                            break;
                    }
                }
                //结果异常，程序正常结束
                AppHelper.PartitionManagerView.Dispatcher.Invoke(delegate
                {
                    PartitionManagerTipView.ShowPartitionManagerLocalMessage(
                        Messages.PartitionManagerFormatPartitionMessedTipText, Messages.MainSysOperateRetryText, null,
                        Messages.PartitionManagerTaskCancelText, AppHelper.PartitionManagerView);
                });
            });
        }

        //获取可以分配剩余空间的分区
        private List<CheckPartOccupyVmemoryData> GetCanOccupyDiskSpacePartitions()
        {
            var list = new List<CheckPartOccupyVmemoryData>();
            foreach (var det in SourceDisk.DiskPartitions)
            {
                var pi = new CheckPartOccupyVmemoryData();
                //跳过当前分区
                if (det.VolumeName == Source.VolumeName) continue;

                //可以分配剩余空间的分区必须有剩余空间
                if (det.LeftSpace <= 0) continue;

                //可以分配剩余空间的分区必须是NTFS分区
                if (det.FileSystemType != FileSystemType.NTFS) continue;

                pi.VolumeName = det.VolumeName;
                pi.VolumeDescription = $"{det.VolumeLabel} {"分区路径:" + det.VolumeName}";
                pi.VolumeFreeSpace = det.LeftSpace;
                list.Add(pi);
            }
            return list;
        }

        //执行分割分区函数
        public bool StartSplitPartition()
        {
            //提示请稍后
            new Action(delegate
            {
                WhatUi = PartitionManagerSplitPartUi.OperateStartUi;
            })
                .Invoke();
            // IsFinished is checked after the start screen is shown. A second run after success
            // reports failure and sends nothing.
            if (IsFinished)
            {
                return false;
            }

            //生成转换分区类型数据
            var dtts = new List<PartitionManagerConvertPartitionTypeData>();
            // ConvertPartInfos may be null, and an empty list is then sent. The same list goes
            // both inside the message and as the extra argument to the send call.
            if (ConvertPartInfos != null)
            { 
                foreach (var info in ConvertPartInfos)
                {
                    dtts.Add(new PartitionManagerConvertPartitionTypeData
                    {
                        PartitionId = info.PartitionId,
                        TargetPartType = info.TargetPartType,
                        VolumeName = info.VolumeName

                    });
                }
            }
            //发送分割分区信息
            var data = new BaseLibCommunicationSendInfo<PartitionManagerSplitPartitionData>
            {
                ControlType = ControlCmdType.Operate,
                ModuleId = ModuleIdType.SplitPartition,
                Code = 0,
                Data = new PartitionManagerSplitPartitionData
                {
                    DiskPartitionType = SourceDisk.DiskPartitionType,
                    SourVolumeName = Source.VolumeName,
                    SplitCase = Target.SplitPartitionCase,
                    SplittedSpace = Target.MaxCanSplitSize,
                    FileSystemType = Target.FileSystemType,
                    SplitVolumeLabel = Target.PartitionType == PartitionType.GPT
                        ? Target.VolumeLabel
                        : Source.VolumeLabel
                            .Replace("保留分区", "分区")
                            .Replace("保", "分"),
                    PartitionType = Source.PartitionType,
                    ConvertInfos = dtts
                }
            };
            AppHelper.SendPartitionManagerMessage(data.ToJsonString(), (msg) =>
            {
                //停止执行
                SetExecuteState(false);
                if (msg == null)
                {
                    SetResultState(false);
                }
                else
                {
                    //是否执行成功
                    var info = msg.JsonStringToObject<BaseLibCommunicationInfo<PartitionManagerSplitPartitionData>>();
                    switch (info.ControlType)
                    {
                        case ControlCmdType.CheckCommand:
                            switch (info.ModuleId)
                            {
                                case ModuleIdType.CheckCommand:
                                    // Code 2 in a CheckCommand reply means the request needs a
                                    // partition-type conversion first. Continue runs SetNext.
                                    // builder stays empty, so no partition list is added to the
                                    // prompt.
                                    if (info.Code == 2)
                                    {
                                        //列出所有转换的分区
                                        var builder = "";
                                        //提示转换分区类型，并执行转换分区类型流程
                                        AppHelper.PartitionManagerView.Dispatcher.Invoke(delegate
                                        {
                                            //尝试切换到顶层窗负责的界面
                                            AppHelper.PartitionManagerView.Show();
                                            PartitionManagerTipView.ShowPartitionManagerLocalMessage(
                                                Messages.PartitionManageConvertPartTypeTipText + builder, Messages.MainSysContinueText, SetNext,
                                                Messages.MainSysCancelTask, AppHelper.PartitionManagerView);
                                        });
                                        return;
                                    }
                                    break;
                            }
                            break;
                        case ControlCmdType.OperateResult:
                            switch (info.ModuleId)
                            {
                                case ModuleIdType.SplitPartition:
                                    // On success, native tasks end on the result screen marked
                                    // successful. Other tasks go to the retry screen.
                                    if (info.Code == 0)
                                    {
                                        //是原生任务，分割后直接退出流程
                                        if (IsNativeTask)
                                        {

                                            AppHelper.PartitionManagerView.Dispatcher.Invoke(delegate
                                            {
                                                //尝试切换到顶层窗负责的界面
                                                AppHelper.PartitionManagerView.Show();
                                                //结果正常
                                                SetResultState(true);
                                                //切换到检查修复结果界面
                                                WhatUi = PartitionManagerSplitPartUi.OperateEndUi;
                                                //取消标志
                                                AppStopSignal = false;
                                            });
                                        }
                                        else
                                        {
                                            //不是原生任务切换到重试界面
                                            AppHelper.PartitionManagerView.Dispatcher.Invoke(delegate
                                            {
                                                //尝试切换到顶层窗负责的界面
                                                AppHelper.PartitionManagerView.Show();
                                                WhatUi = PartitionManagerSplitPartUi.OperateRetryUi;
                                            });
                                        }
                                        return;
                                    }
                                    break;
                            }
                            break;
                    }
                }
                //结果异常，程序正常结束
                AppHelper.PartitionManagerView.Dispatcher.Invoke(delegate
                {
                    PartitionManagerTipView.ShowPartitionManagerLocalMessage(
                        Messages.PartitionManagerSplitPartitionFailedTipText, Messages.MainSysOperateRetryText, null,
                        Messages.PartitionManagerTaskCancelText, AppHelper.PartitionManagerView);
                });
            }, dtts);
            // Returns true once the request is sent, not when the split succeeds. The outcome
            // arrives later in the callback.
            return true;
        }

        //处理分割完整任务
        public bool StartNativeSplitPartition()
        {
            WhatUi = PartitionManagerSplitPartUi.OperateStartUi;

            //并发调用的前端、后端接口， 必须先执行前端接口、再执行后端接口， 不允许并发执行

            if (IsCanConvert)
            {
                //同时转换分区类型
                //前端
                AppHelper.TaskCenter.StartTask(GetConvertPartitionTypeTask());
            }
            else
            {
                //只分割
                AppHelper.TaskCenter.StartTask(new TaskInfo
                {
                    Type = TaskType.SplitPartition,
                    ProgressText = "正在分割分区,请稍后...",
                    Data = GetSplitPartitionData()
                });
            }
            
            
            ExecuteTask(AppHelper.TaskCenter.Current);
            return true;
        }

        //获取转换分区类型任务
        private TaskInfo GetConvertPartitionTypeTask()
        {
            var dtts = new List<PartitionManagerConvertPartitionTypeData>();
            if (ConvertPartInfos != null)
            {
                foreach (var info in ConvertPartInfos)
                {
                    dtts.Add(new PartitionManagerConvertPartitionTypeData
                    {
                        PartitionId = info.PartitionId,
                        TargetPartType = info.TargetPartType,
                        VolumeName = info.VolumeName

                    });
                }
            }
            // The conversion entries go into ConvertDatas, and the other fields of the wrapper are
            // left at their defaults.
            var taskInfo = new TaskInfo
            {
                Type = TaskType.ConvertPartitionType,
                ProgressText = "正在转换分区类型,请稍后...",
                Data = new PartitionManagerConvertPartitionTypeData
                {
                    
                    ConvertDatas = dtts
                }
            };
            return taskInfo;
        }

        //获取分割数据
        private PartitionManagerSplitPartitionData GetSplitPartitionData()
        {
            // Mirrors the payload built in StartSplitPartition without PartitionType and
            // ConvertInfos. A change to the label or size rules has to be made in both places.
            var data = new PartitionManagerSplitPartitionData
            {
                DiskPartitionType = SourceDisk.DiskPartitionType,
                SourVolumeName = Source.VolumeName,
                SplitCase = Target.SplitPartitionCase,
                SplittedSpace = Target.MaxCanSplitSize,
                FileSystemType = Target.FileSystemType,
                SplitVolumeLabel = Target.PartitionType == PartitionType.GPT
                    ? Target.VolumeLabel
                    : Source.VolumeLabel
                        .Replace("保留分区", "分区")
                        .Replace("保", "分")
            };
            return data;
        }

        //执行分割回调
        private void ExecuteTask(TaskInfo task)
        {
            //隐藏应用窗口
            AppHelper.PartitionManagerView.Dispatcher.Invoke(delegate
            {
                AppHelper.PartitionManagerView.Hide();
            });
            //开始任务
            task.Start(delegate
            {
                AppHelper.PartitionManagerView.Dispatcher.Invoke(delegate
                {
                    //尝试切换到顶层窗负责的界面
                    AppHelper.PartitionManagerView.Show();
                });
                //设置提示文本
                PartitionProgressTextInfo = task.AnalyzerProgressText;
            }, delegate (bool success, int failedCount)
            {
                AppHelper.PartitionManagerView.Dispatcher.Invoke(delegate
                {
                    //尝试切换到顶层窗负责的界面
                    AppHelper.PartitionManagerView.Show();
                });
                if (success)
                {
                    //检测任务完成情况
                    if (CheckTaskCompleted(task))
                    {
                        //检查任务结果
                        CheckTaskResult(task, task.GetErrorMessages());
                    }
                    else
                    {

                        AppHelper.PartitionManagerView.Dispatcher.Invoke(delegate
                        {
                            //尝试切换到顶层窗负责的界面
                            AppHelper.PartitionManagerView.Show();
                            //结果异常
                            SetResultState(false);
                            //切换到结果界面显示
                            WhatUi = PartitionManagerSplitPartUi.OperateEndUi;
                        });
                    }
                }
                else
                {
                    //设置进度信息
                    PartitionProgressTextInfo = task.ProgressText;
                    AppHelper.PartitionManagerView.Dispatcher.Invoke(delegate
                    {
                        //尝试切换到顶层窗负责的界面
                        AppHelper.PartitionManagerView.Show();
                        //结果异常
                        SetResultState(false);
                        //提示检查任务失败，是否重试
                        PartitionManagerTipView.ShowPartitionManagerLocalMessage(
                            Messages.PartitionSplitPartitionFailedTipText, Messages.MainSysReetryCheckText, null,
                            Messages.PartitionManagerTaskCancelText, AppHelper.PartitionManagerView);
                    });
                }
            });
        }
        //检测任务完成情况回调
        private bool CheckTaskCompleted(TaskInfo task)
        {
            //检测任务完成情况
            if (task.Data is PartitionManagerSplitPartitionData data)
            {
                // CheckTaskCompleted returns false when the task data is not split data, for
                // example a conversion task.
                List<PartitionInfo> vmPartitions;
                if (SourceDisk.DiskPartitionType == DiskPartitionType.DynamicGuidPartitionTable)
                {
                    // On dynamic GPT disks the split piece is matched by its offset in file, not
                    // by volume name. The non-dynamic branch compares names with ToLower so that
                    // case differences still match.
                    vmPartitions = SourceDisk.DiskPartitions
                        .Where(i => i.CurrentInfo.OffsetInFile == data.OffsetInFile).OrderByDescending(i => i.CurrentInfo.SectorPosition)
                        .ToList();
                }
                else
                {
                    vmPartitions = SourceDisk.DiskPartitions
                        .Where(i => i.VolumeName.ToLower() == data.SourVolumeName.ToLower()).OrderByDescending(i => i.CurrentInfo.SectorPosition)
                        .ToList();
                }
                // Takes the partition with the highest start sector among the matches, so a split
                // leaving two pieces with the same name or offset is judged by the later piece.
                // The task counts as completed only if that piece changed within the last 5
                // seconds; a piece written 6 seconds before the callback fails the check. An empty
                // match list throws instead of returning false.
                return (DateTime.Now - TimeExtend.FromDateTimeTicks(vmPartitions[0].ModificationTimeTicks)).TotalSeconds < 5;
            }
            return false;
        }

        //检查任务结果
        private bool CheckTaskResult(TaskInfo task, List<string> errorMessages)
        {
            //重新读取磁盘检查分割完成结果
            var disk = new DiskInfo(SourceDisk.DiskNumber, SourceDisk.PhysicsPath);
            if (SourceDisk.DiskPartitionType == DiskPartitionType.DynamicGuidPartitionTable)
            {
                //在动态GPT磁盘中
                var newTarget = disk.DiskPartitions.Where(i => i.Unallocated).ToList();
                if (newTarget.Count < 1)
                {
                    //没有未分配空间分区
                    //结果异常，内容有误
                    AppHelper.PartitionManagerView.Dispatcher.Invoke(delegate
                    {
                        //尝试切换到顶层窗负责的界面
                        AppHelper.PartitionManagerView.Show();
                        //结果异常
                        SetResultState(false);
                        //提示检查任务失败，是否重试
                        PartitionManagerTipView.ShowPartitionManagerLocalMessage(
                            Messages.PartitionSplitPartitionFailedTipText, Messages.MainSysReetryCheckText, null,
                            Messages.PartitionManagerTaskCancelText, AppHelper.PartitionManagerView);
                    });
                    return false;
                }

                //检测所有的分区的最终文件系统是否正确
                if (errorMessages.Any(text => text.Contains("最终文件系统与设置不符")))
                {
                    //结果异常，内容有误
                    AppHelper.PartitionManagerView.Dispatcher.Invoke(delegate
                    {
                        //尝试切换到顶层窗负责的界面
                        AppHelper.PartitionManagerView.Show();
                        //结果异常
                        SetResultState(false);
                        //提示检查任务失败，是否重试
                        PartitionManagerTipView.ShowPartitionManagerLocalMessage(
                            Messages.PartitionSplitPartitionFailedTipText, Messages.MainSysReetryCheckText, null,
                            Messages.PartitionManagerTaskCancelText, AppHelper.PartitionManagerView);
                    });
                    return false;
                }

            }
            else
            {
                //在非动态GPT磁盘中
                //分割完成，必须存在两个文件系统类型为NTFS的分区，分别为大分区和待分割分区
                var newSource = disk.DiskPartitions.FirstOrDefault(i => i.VolumeName.ToLower() == Target.VolumeName.ToLower());
                //分割前的分区扇区位置和扇区总数与被分区相等时
                if (newSource is null ||
                    (newSource.CurrentInfo.SectorPosition == Target.CurrentInfo.SectorPosition &&
                     newSource.CurrentInfo.SectorNum == Target.CurrentInfo.SectorNum ||
                     //或者大分区还是没变
                     newSource.FileSystemTypeString.ToUpper() != "NTFS" ||
                     //或者分割前的分区不是NTFS
                     Target.FileSystemTypeString.ToUpper() != "NTFS")
                )
                {
                    //结果异常，内容有误
                    AppHelper.PartitionManagerView.Dispatcher.Invoke(delegate
                    {
                        //尝试切换到顶层窗负责的界面
                        AppHelper.PartitionManagerView.Show();
                        //结果异常
                        SetResultState(false);
                        //提示检查任务失败，是否重试
                        PartitionManagerTipView.ShowPartitionManagerLocalMessage(
                            Messages.PartitionSplitPartitionFailedTipText, Messages.MainSysReetryCheckText, null,
                            Messages.PartitionManagerTaskCancelText, AppHelper.PartitionManagerView);
                    });
                    return false;
                }
            }

            //检测所有的分区的最终文件系统是否正确
            if (errorMessages.Any(text => text.Contains("最终文件系统与设置不符")))
            {
                //结果异常，内容有误
                AppHelper.PartitionManagerView.Dispatcher.Invoke(delegate
                {
                    //尝试切换到顶层窗负责的界面
                    AppHelper.PartitionManagerView.Show();
                    //结果异常
                    SetResultState(false);
                    //提示检查任务失败，是否重试
                    PartitionManagerTipView.ShowPartitionManagerLocalMessage(
                        Messages.PartitionSplitPartitionFailedTipText, Messages.MainSysReetryCheckText, null,
                        Messages.PartitionManagerTaskCancelText, AppHelper.PartitionManagerView);
                });
                return false;
            }
            //检测是否内部出错
            if (errorMessages.Count > 0 || task.Status != TaskStatus.Finished)
            {

                if (IsCanConvert)
                {
                    //检查转换任务
                    string pace = GetConvertErrorIdentification(task, -1);
                    if (task.Status == TaskStatus.Failed)
                    {
                        //提示转换失败、是否重试
                        TaskFailedData log = new TaskFailedData
                        {
                            Identification = pace,
                            PartitionManagerType = PartitionManagerType.OtherFunc
                        };
                        PartitionManagerTipView.ShowPartitionManagerLocalMessage(
                        Messages.PartitionManagerConvertPartitionFailedTipText, Messages.PartitionManagerRetryText, null,
                        Messages.MainSysCancelTask, AppHelper.PartitionManagerView, log);
                        return false;
                    }
                    else if (task.Status == TaskStatus.Paused)
                    {
                        //用户取消任务
                        //结果出版，切换到结果界面。显示原因
                        AppHelper.PartitionManagerView.Dispatcher.Invoke(delegate
                        {
                            //尝试切换到顶层窗负责的界面
                            AppHelper.PartitionManagerView.Show();
                            //设置结果状态
                            SetResultState(false);
                            //任务失败
                            WhatUi = PartitionManagerSplitPartUi.OperateEndUi;
                        });
                        return false;
                    }
                    else
                    {
                        //获取任务中的task信息
                        var cmd = GetConvertErrorIdentification(task, 0);
                        //修改执行状态
                        SetExecuteState(false);
                        //发送取消任务消息
                        AppHelper.SendPartitionManagerMessage(new BaseLibCommunicationSendInfo<string>
                        {
                            ControlType = ControlCmdType.ContextMenu,
                            ModuleId = ModuleIdType.Return,
                            Data = true.ToString(),
                            Msg = cmd
                        }.ToJsonString(), msg =>
                        {
                            //任务取消
                            AppHelper.PartitionManagerView.Dispatcher.Invoke(delegate
                            {
                                //尝试切换到顶层窗负责的界面
                                AppHelper.PartitionManagerView.Show();
                                //设置结果状态到分割分区结果界面
                                WhatUi = PartitionManagerSplitPartUi.OperateRetryUi;
                            });
                        });
                        return false;
                    }
                }
                else
                {
                    //检查任务结果
                    if (task.Status == TaskStatus.Failed)
                    {
                        //提示失败，是否重试
                        PartitionManagerTipView.ShowPartitionManagerLocalMessage(
                        Messages.PartitionSplitPartitionFailedTipText, Messages.MainSysReetryCheckText, null,
                        Messages.PartitionManagerTaskCancelText, AppHelper.PartitionManagerView);
                        return false;

                    }
                    else if (task.Status == TaskStatus.Paused || task.Status == TaskStatus.CheckFailed)
                    {
                        //用户取消任务或者没有可用空间分配
                        //结果出版，切换到结果界面。显示原因
                        AppHelper.PartitionManagerView.Dispatcher.Invoke(delegate
                        {
                            //尝试切换到顶层窗负责的界面
                            AppHelper.PartitionManagerView.Show();
                            //设置结果状态
                            SetResultState(false);
                            //任务失败
                            WhatUi = PartitionManagerSplitPartUi.OperateEndUi;
                        });
                        return false;
                    }
                    else
                    {
                        //获取任务中的task信息
                        var cmds = task.GetErrorCommands();
                        //修改执行状态
                        SetExecuteState(false);
                        //发送取消任务消息
                        AppHelper.SendPartitionManagerMessage(new BaseLibCommunicationSendInfo<string>
                        {
                            ControlType = ControlCmdType.ContextMenu,
                            ModuleId = ModuleIdType.Return,
                            Data = true.ToString(),
                            Msg = cmds.ObjectToJsonString()
                        }.ToJsonString(), msg =>
                        {
                            //任务取消
                            AppHelper.PartitionManagerView.Dispatcher.Invoke(delegate
                            {
                                //尝试切换到顶层窗负责的界面
                                AppHelper.PartitionManagerView.Show();
                                //设置结果状态到分割分区结果界面
                                WhatUi = PartitionManagerSplitPartUi.OperateRetryUi;
                            });
                        });
                        return false;

                    }
                }
            }
            return true;
        }
        //获取转换错误标识
        private string GetConvertErrorIdentification(TaskInfo task, int index)
        {
            string cmd=null;
            var cmds = task.Command.Split('\t');
            // Only commands with at least two tab-separated fields yield a value. An index at or
            // past the field count throws.
            if (cmds.Length > 1)
            {
                if (index < 0)
                {
                    cmd = cmds[1];
                }
                else
                {
                    cmd = cmds[index];
                }

            }
            return cmd;
        }
        //检查分区是否可以执行转换类型
        private bool CheckDiskCanConvert(DiskInfo disk)
        {
            //分区是否可以执行转换
            if (!disk.CanConvert || !disk.Convertible)
            {
                //如果原生任务检查出不可转换就分割分区
                if (IsNativeTask)
                {
                    //重置信息
                    AppHelper.PartitionManagerView.Dispatcher.Invoke(delegate
                    {
                        WhatUi = PartitionManagerSplitPartUi.OperateStartUi;
                    });

                    //处理分割完整任务
                    StartNativeSplitPartition();
                    return true;
                }
                PartitionManagerTipView.ShowPartitionManagerLocalMessage(
                ("磁盘" + SourceDisk.Number + ((disk.ConvertibleTypeString == null) ? "" : ("," + disk.ConvertibleTypeString))), "继续操作", SetNext,
                "取消操作", AppHelper.PartitionManagerView);
                return false;
            }
            return true;
        }

        //命令定义：分割完成结果界面确认按钮点击命令 OperateComfirm
        public DelegateCommand ExecuteSpaceAdjustCompleted { get; }
    }
}
