/*
 * Drives a dialog that splits one partition of a disk into two, moving a view state (WhatUi)
 * through operate, start, retry and end views. The constructor copies the chosen partition into
 * Target and NewTarget. GetSplitPartitionData packs those two copies, with the disk, into the
 * split payload. That payload is used both by the direct request in StartSplitPartition and by the
 * task path in StartNativeSplitPartition. The task path can first run a partition type conversion
 * task and queues the split task only once that succeeds. ExecuteTask hides the window while a
 * task runs, then judges the outcome through CheckTaskCompleted and CheckTaskResult against a
 * freshly read disk, with most view changes made through the view's Dispatcher.Invoke.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Newtonsoft.Json;
using WindowsPartitionManager.Helper;
using TS.MvvmLight.Command;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Models.PartitionManagerBaseModel;

namespace WindowsPartitionManager.Dialogs.PartitionManageTaskDialogs
{
    public partial class PartitionManagerSplitPartitionVM : PartitionManagerTaskVMBase
    {
        //任务Id，用户界面显示使用
        public int TaskId { get; set; }

        /// <summary>
        /// The disk holding the partition to split. Its Partitions list is the pre-split layout
        /// read by GetCanOccupyDiskSpacePartitions and CheckTaskCompleted, and its Index picks the
        /// refreshed disk in CheckTaskResult.
        /// </summary>
        public DiskInfo SourceDisk { get; set; }

        /// <summary>
        /// The partition the user chose. It stays as the reference for the before-and-after
        /// comparison in CheckTaskResult and gives the new partition its name when Target is not
        /// GPT-typed.
        /// </summary>
        public PartitionInfo Source { get; set; }
        public DiskInfo TargetDisk { get; set; }

        /// <summary>
        /// Sent as Split_part_info, the partition being split; its Device_id is the key used to
        /// find it again on the refreshed disk.
        /// </summary>
        public PartitionInfo Target { get; set; }

        /// <summary>
        /// Sent as Create_part_info; its Total_size is also sent as Interval_size.
        /// </summary>
        public PartitionInfo NewTarget { get; set; }

        //转换分区操作信息
        public List<ConvertPartInfo> ConvertPartInfos { get; set; }

        
        /// <summary>
        /// Chooses how a successful direct split request ends: the end view with a positive result
        /// when true, the retry view when false. It also makes CheckDiskCanConvert fall back to the
        /// task path.
        /// </summary>
        public bool IsNativeTask { get; set; }

        /// <summary>
        /// When true, StartNativeSplitPartition queues the type conversion instead of the split;
        /// ExecuteTask clears it once the conversion succeeds, so the next pass queues the split
        /// itself.
        /// </summary>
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
            // Target and NewTarget are copies made with DeepCopy, so the split values can
            // be computed on Target. The log call afterwards reads Target's values as they stand
            // at construction.
            Target = Source.DeepCopy();
            NewTarget = Target.DeepCopy();
            // Parses the command parameter as a whole number and scales it by MiB. A non-string
            // parameter, null or text such as "12.5" stores 0. Example: "1024" stores 1024 * MiB.
            ExecuteSpaceAdjustCompleted = new DelegateCommand(size => adjustedSize = long.TryParse(size as string, out long mib) ? mib * MiB : 0);
            // Logs the disk and the source partition as HTML-like dt/dd fragments. The dynamic state
            // is included only for dynamic disks, and the partition type only for non-dynamic ones.
            _logger.Info("分割操作: " + $"分割磁盘{SourceDisk.Index}的分区{Source.Index}" + "\r\n<dt><dd>磁盘路径:" + SourceDisk.Device_id + ";</dd><dd>磁盘总容量:" + SizeStringHelper.ByteToString(SourceDisk.Total_size, showUnit: true) + ";</dd><dd>每扇区字节数:" + SourceDisk.Sector_size + ";</dd><dd>磁盘是否是动态磁盘:" + SourceDisk.Is_dynamic + ";</dd>" + "<dd>磁盘类型:" + SourceDisk.Dpt_type + ";</dd>" + "</dt>" + "<hr/>" + "<dt><dd>分区路径:" + Source.Device_id + ";</dd><dd>卷标:" + Source.Name + ";</dd><dd>盘符:" + Source.Mount_point + ";</dd><dd>分区大小:" + SizeStringHelper.ByteToString(Source.Total_size, showUnit: true) + ";</dd>" + "<dd>分区起始位置:" + Source.Disk_offset + ";</dd>" + "<dd>文件系统类型:" + Source.System_type + ";</dd>" + (SourceDisk.Is_dynamic ? "" : "<dd>分区类型:" + Source.Partition_type + ";</dd>") + "<dd>可用大小:" + SizeStringHelper.ByteToString(Source.Free_size, showUnit: true) + ";</dd></dt>");
        }


        /// <summary>
        /// 切换到操作界面操作函数
        /// </summary>
        protected override void OnOperateViewConfirm()
        {
            // Lists the other NTFS partitions on the disk that have free space. With none, a tip
            // is shown and the dialog stays on its current view instead of moving to the operate
            // view.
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
                // StartSplitPartition returns true as soon as the request is sent, and the reply
                // is handled later in its callback. Setting IsFinished here makes a later call
                // return false without sending again, which leads to the failure tip below.
                IsFinished = true;
            }
            else
            {
                // The failure tip is shown only when a tip control exists; otherwise a false
                // result passes without any message.
                if (TipMessageControl != null)
                    PartitionManagerTipView.ShowPartitionManagerLocalMessage(
                        Messages.PartitionManagerSplitPartitionFailedTipText, Messages.MainSysOperateRetryText, null,
                        Messages.PartitionManagerTaskCancelText, AppHelper.PartitionManagerView);
            }
        }
        //失败界面点击重试回调函数
        protected override void OnFailedViewRetry()
        {
            // Re-enters the whole execute step. If IsFinished is still set from the first call,
            // this reaches the failure tip rather than a second request.
            StartExecuteCurrentOperate();
        }


        //接受到操作消息回调函数
        protected override void OnPartitionManagerMessage(BaseLibCommunicationInfo<string> obj)
        {
            // Reacts only to the Return item of a context menu message; every other command or
            // module is ignored.
            switch (obj.Control_cmd)
            {
                case ControlCmdType.ContextMenu:
                    switch (obj.Module_id)
                    {
                        case ModuleIdType.Return:
                            // Data must parse as true to queue the work as a task. "True" leads to
                            // AddTask, while "false", null or any unparsable text runs the split
                            // now.
                            if (!(bool.TryParse(obj.Data, out bool queued) && queued))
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
                Control_cmd = ControlCmdType.Operate,
                Module_id = ModuleIdType.CheckPartOccupyVmemory,
                Request_cmd = (int)PartitionManagerRequestCmdType.CheckDiskPartOccupy,
                Data = new PartitionManagerCheckPartOccupyVmemoryData
                {
                    TargetVolumeName = Target.Device_id,
                    Type = 4
                }
            };
            // The reply arrives in a callback. A null message, or any reply other than a
            // CheckPartOccupyVmemory result with no error, ends in the tip shown at the bottom.
            AppHelper.SendPartitionManagerMessage(data.Json, (msg) =>
            {
                SetExecuteState(false);
                if (msg == null)
                {
                    SetResultState(false);
                }
                else
                {
                    // The payload is typed as DateTime, but only the header fields Control_cmd,
                    // Module_id and Error_code are read.
                    var info = JsonConvert.DeserializeObject<BaseLibCommunicationInfo<DateTime>>(msg);
                    switch (info.Control_cmd)
                    {
                        case ControlCmdType.OperateResult:
                            switch (info.Module_id)
                            {
                                case ModuleIdType.CheckPartOccupyVmemory:
                                    // A reply with no error still ends on the end view with a
                                    // negative result, and the stop flag is cleared.
                                    if (info.Error_code == ErrorCode.None)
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
                                        // Returning here skips the fallback tip below.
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
            // Built fresh on every call from SourceDisk.Partitions as it was loaded.
            var list = new List<CheckPartOccupyVmemoryData>();
            // Example: with source C:, an NTFS D: with free space and a FAT32 E:, only D: is
            // listed. An NTFS partition whose Free_size is 0 is skipped as well.
            foreach (var det in SourceDisk.Partitions)
            {
                var pi = new CheckPartOccupyVmemoryData();
                //跳过当前分区
                if (det.Device_id == Source.Device_id) continue;

                //可以分配剩余空间的分区必须有剩余空间
                if (det.Free_size <= 0) continue;

                //可以分配剩余空间的分区必须是NTFS分区
                if (det.System_type != FileSystemType.NTFS) continue;

                // Each entry keeps the device path as its key, a display text of name plus path,
                // and the free bytes.
                pi.Part_Path = det.Device_id;
                pi.VolumeDescription = $"{det.Name} {"分区路径:" + det.Device_id}";
                pi.VolumeFreeSpace = det.Free_size;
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
                // The Action is invoked synchronously, so the start view is set even when the
                // IsFinished check below returns false.
                WhatUi = PartitionManagerSplitPartUi.OperateStartUi;
            })
                .Invoke();
            if (IsFinished)
            {
                return false;
            }

            //生成转换分区类型数据
            var dtts = new List<PartitionManagerConvertPartitionTypeData>();
            // ConvertPartInfos may be null, and an empty list is then logged with the request.
            if (ConvertPartInfos != null)
            { 
                foreach (var info in ConvertPartInfos)
                {
                    dtts.Add(new PartitionManagerConvertPartitionTypeData
                    {
                        Disk_index = info.NativeDiskIndex,
                        Disk_path = SourceDisk.Device_id,
                        Other_op_info = new PartitionManagerConvertPartitionTypeOperationInfo { Convert_opt_info = new PartitionManagerConvertOptionInfo { Target_offset = info.New_offset, Target_part_type = (PartitionManagerConvertTargetPartType)info.NewType } }

                    });
                }
            }
            //发送分割分区信息
            var data = new BaseLibCommunicationSendInfo<PartitionManagerSplitPartitionData>
            {
                Module_id = ModuleIdType.SplitPartition,
                Data = GetSplitPartitionData()
            };
            Common.LogManager.CommonLogger.Info("Split request {0} {1}", data.Json, dtts);
            // The request is asynchronous: this method returns true right away and the outcome is
            // decided in the callback. That callback always clears the executing state first.
            CommunicateBaseLib.SendPartitionManagerRequest(PartitionManagerRequestCmdType.SplitPartition, data, reply =>
            {
                // A missing reply object is treated the same as a missing message.
                string msg = reply?.ReceiveMessage;
                //停止执行
                SetExecuteState(false);
                if (msg == null)
                {
                    SetResultState(false);
                }
                else
                {
                    //是否执行成功
                    var info = JsonConvert.DeserializeObject<BaseLibCommunicationInfo<PartitionManagerSplitPartitionData>>(msg);
                    switch (info.Control_cmd)
                    {
                        case ControlCmdType.CheckCommand:
                            switch (info.Module_id)
                            {
                                case ModuleIdType.CheckCommand:
                                    // Error code 2 on a CheckCommand reply shows the convert-type
                                    // tip with SetNext as its continue action. Returning skips the
                                    // failure handling below.
                                    if ((int)info.Error_code == 2)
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
                            switch (info.Module_id)
                            {
                                case ModuleIdType.SplitPartition:
                                    // Only a SplitPartition result with no error counts as
                                    // success. Every other combination of command, module and code
                                    // drops through to the failure tip.
                                    if (info.Error_code == ErrorCode.None)
                                    {
                                        //是原生任务，分割后直接退出流程
                                        if (IsNativeTask)
                                        {

                                            // For a native task, the flow ends here with a
                                            // positive result and the stop flag cleared.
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
                                                // For other tasks, success leads to the retry view,
                                                // not the end view.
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
                SetResultState(false);
                // Any reply not handled above, including a null one, ends here with a negative
                // result and the retry-or-cancel tip.
                AppHelper.PartitionManagerView.Dispatcher.Invoke(delegate
                {
                    PartitionManagerTipView.ShowPartitionManagerLocalMessage(
                        Messages.PartitionManagerSplitPartitionFailedTipText, Messages.MainSysOperateRetryText, null,
                        Messages.PartitionManagerTaskCancelText, AppHelper.PartitionManagerView);
                });
            });
            return true;
        }

        //处理分割完整任务
        public bool StartNativeSplitPartition()
        {
            // The conversion and the split never run together. With IsCanConvert set, only the
            // conversion task is queued here; the split is queued later from ExecuteTask's success
            // callback, after IsCanConvert is cleared.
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
            
            
            // Hands TaskCenter.Current, read right after StartTask, to ExecuteTask, which hides
            // the window and waits for the task's callbacks.
            ExecuteTask(AppHelper.TaskCenter.Current);
            // Always returns true; the result arrives through the task callbacks.
            return true;
        }

        //获取转换分区类型任务
        private TaskInfo GetConvertPartitionTypeTask()
        {
            // Each ConvertPartInfo becomes one entry on the source disk, with its new offset and
            // its NewType cast to the target type enum. A null list yields a task with no entries.
            var dtts = new List<PartitionManagerConvertPartitionTypeData>();
            if (ConvertPartInfos != null)
            {
                foreach (var info in ConvertPartInfos)
                {
                    dtts.Add(new PartitionManagerConvertPartitionTypeData
                    {
                        Disk_index = info.NativeDiskIndex,
                        Disk_path = SourceDisk.Device_id,
                        Other_op_info = new PartitionManagerConvertPartitionTypeOperationInfo { Convert_opt_info = new PartitionManagerConvertOptionInfo { Target_offset = info.New_offset, Target_part_type = (PartitionManagerConvertTargetPartType)info.NewType } }

                    });
                }
            }
            // The conversion entries are the task's data.
            var taskInfo = new TaskInfo
            {
                Type = TaskType.ConvertPartitionType,
                ProgressText = "正在转换分区类型,请稍后...",
                Data = dtts
            };
            return taskInfo;
        }

        //获取分割数据
        private PartitionManagerSplitPartitionData GetSplitPartitionData()
        {
            // The payload of StartSplitPartition and of the split task: the source as it is after
            // the split and the new partition, named after the source.
            NewTarget.Name = Target.Partition_type.HasFlag(PartitionType.GPT)
                    ? Target.Name
                    : Source.Name
                        .Replace("保留分区", "分区")
                        .Replace("保", "分");
            // The name is set just above. A GPT-typed Target keeps its own name; otherwise the
            // source name is reused with "保留分区" turned into "分区" and any other "保" into "分".
            // Target and NewTarget go in by reference, so each call rewrites NewTarget.Name on the
            // shared object.
            var data = new PartitionManagerSplitPartitionData
            {
                Dpt_type = SourceDisk.Dpt_type,
                Disk_path = SourceDisk.Device_id,
                Disk_index = SourceDisk.Index,
                Other_op_info = new PartitionManagerSplitPartitionOperationInfo { Split_part_info = Target, Interval_size = (long)NewTarget.Total_size, Create_part_info = NewTarget }
            };
            return data;
        }

        //执行分割回调
        private void ExecuteTask(TaskInfo task)
        {
            //隐藏应用窗口
            AppHelper.PartitionManagerView.Dispatcher.Invoke(delegate
            {
                // The window stays hidden while the task runs, and both task callbacks show it
                // again.
                AppHelper.PartitionManagerView.Hide();
            });
            //开始任务
            task.Start(delegate
            {
                // First callback: the window is shown again and the analyzer progress text
                // replaces the operate message.
                AppHelper.PartitionManagerView.Dispatcher.Invoke(delegate
                {
                    //尝试切换到顶层窗负责的界面
                    AppHelper.PartitionManagerView.Show();
                });
                //设置提示文本
                OperateMessage = task.AnalyzerProgressText;
            }, delegate (bool success, int failedCount)
            {
                AppHelper.PartitionManagerView.Dispatcher.Invoke(delegate
                {
                    //尝试切换到顶层窗负责的界面
                    AppHelper.PartitionManagerView.Show();
                });
                // On success, a conversion task chains into the split. A split task must pass
                // CheckTaskCompleted before CheckTaskResult reviews it; failing that check ends on
                // the end view with a negative result.
                if (success)
                {
                    // The partition types are converted: the split runs next, as a task of its own.
                    if (task.Type == TaskType.ConvertPartitionType)
                    {
                        // Clearing the flag first makes the nested StartNativeSplitPartition queue
                        // the split task instead of another conversion.
                        IsCanConvert = false;
                        StartNativeSplitPartition();
                        return;
                    }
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
                    OperateMessage = task.ProgressText;
                    // A failed task puts its own progress text back as the message and offers
                    // retry or cancel.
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
                // Holds the stored disk's partitions that match the split piece, highest offset
                // first. Example: a task that finished 3 seconds ago passes the time test, and one
                // that finished 6 seconds ago fails it.
                List<PartitionInfo> vmPartitions;
                // Dynamic GPT disks are matched by offset and all others by device path, compared
                // case-insensitively; two null paths also count as a match.
                if (SourceDisk.Is_dynamic && SourceDisk.Dpt_type == PartitionTableType.GPT)
                {
                    vmPartitions = SourceDisk.Partitions
                        .Where(i => i.Disk_offset == data.Other_op_info.Split_part_info.Disk_offset).OrderByDescending(i => i.Disk_offset)
                        .ToList();
                }
                else
                {
                    vmPartitions = SourceDisk.Partitions
                        .Where(i => i.Device_id?.ToLower() == data.Other_op_info.Split_part_info.Device_id?.ToLower()).OrderByDescending(i => i.Disk_offset)
                        .ToList();
                }
                // The task counts as completed only if it finished within the last 5 seconds and
                // the split piece is on the disk; an empty match list throws instead of returning
                // false.
                return (DateTime.Now - task.FinishedTime).TotalSeconds < 5 && vmPartitions[0] != null;
            }
            // Any other task data, such as a conversion list, never counts as completed.
            return false;
        }

        //检查任务结果
        private bool CheckTaskResult(TaskInfo task, List<string> errorMessages)
        {
            //重新读取磁盘检查分割完成结果
            var disk = HardwareHelper.RefreshHardware() ? App.DiskInfoCollection.Disks.FirstOrDefault(d => d.Index == SourceDisk.Index) ?? SourceDisk : SourceDisk;
            // disk is the refreshed copy with the same Index when the refresh succeeds and finds
            // it; otherwise the stored SourceDisk is checked again. The dynamic GPT test always
            // reads the stored disk's flags.
            if (SourceDisk.Is_dynamic && SourceDisk.Dpt_type == PartitionTableType.GPT)
            {
                //在动态GPT磁盘中
                var newTarget = disk.Partitions.Where(i => i.Partition_type.HasFlag(PartitionType.Unallocated)).ToList();
                // At least one unallocated region must appear on the disk after the split.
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
                var newSource = disk.Partitions.FirstOrDefault(i => i.Device_id?.ToLower() == Target.Device_id?.ToLower());
                //分割前的分区扇区位置和扇区总数与被分区相等时
                if (newSource is null ||
                    (newSource.Disk_offset == Source.Disk_offset &&
                     newSource.Total_size == Source.Total_size ||
                     //或者大分区还是没变
                     newSource.System_type != FileSystemType.NTFS ||
                     //或者分割前的分区不是NTFS
                     Target.System_type != FileSystemType.NTFS)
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
                    // Reached when the split partition is gone, when its offset and size both
                    // equal the source's, or when it or Target is not NTFS. Because && binds
                    // tighter than ||, offset and size must both be unchanged to fail on that
                    // test. Example: a 100 GiB source at the same offset that is now 60 GiB
                    // passes.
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
                // Any error message containing the file-system mismatch text fails the result,
                // even when the layout checks passed.
                return false;
            }
            //检测是否内部出错
            if (errorMessages.Count > 0 || task.Status != TaskStatus.Finished)
            {

                // The result fails if the task reported any error message or ended in a status
                // other than Finished; the branches below choose the view by status.
                if (IsCanConvert)
                {
                    //检查转换任务
                    string pace = GetConvertErrorIdentification(task, -1);
                    // pace is the second tab-separated field of the task command, or null when the
                    // command has no tab.
                    if (task.Status == TaskStatus.Failed)
                    {
                        //提示转换失败、是否重试
                        TaskFailedData log = new TaskFailedData
                        {
                            Identification = pace,
                            PartitionManagerType = PartitionManagerType.OtherFunc
                        };
                        // This tip carries a TaskFailedData record tagged with that field.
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
                            Control_cmd = ControlCmdType.ContextMenu,
                            Module_id = ModuleIdType.Return,
                            Data = true.ToString(),
                            Msg = cmd
                        }.Json, msg =>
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
                        // Any other status sends a Return context-menu message with Data "True"
                        // and the command's first field. The dialog then switches to the retry
                        // view when the reply comes back, whatever the reply contains.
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
                        // Paused and CheckFailed both end on the end view with a negative result.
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
                            Control_cmd = ControlCmdType.ContextMenu,
                            Module_id = ModuleIdType.Return,
                            Data = true.ToString(),
                            Msg = JsonConvert.SerializeObject(cmds)
                        }.Json, msg =>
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
                        // The error commands go out serialized as JSON in Msg, and the retry view
                        // follows the reply.
                        return false;

                    }
                }
            }
            // True only when the layout checks passed, no error messages were reported and the
            // status is Finished.
            return true;
        }
        //获取转换错误标识
        private string GetConvertErrorIdentification(TaskInfo task, int index)
        {
            string cmd=null;
            // Example: the command "a\tb\tc" gives "b" for index -1 and "a" for index 0. A command
            // without a tab gives null for any index, and an index past the last field throws.
            var cmds = task.Command.Split('\t');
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
            if (!IsDiskConvertible(disk, out string convertibleTypeString))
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
                    // For a native task, a disk that is not convertible falls back to the task
                    // path. StartNativeSplitPartition queues a conversion or a split depending on
                    // IsCanConvert, and the caller sees true.
                    return true;
                }
                // Otherwise, the tip names the disk index and, when one is given, the reason text,
                // offers SetNext to continue, and the method returns false.
                PartitionManagerTipView.ShowPartitionManagerLocalMessage(
                ("磁盘" + SourceDisk.Index + ((convertibleTypeString == null) ? "" : ("," + convertibleTypeString))), "继续操作", SetNext,
                "取消操作", AppHelper.PartitionManagerView);
                return false;
            }
            // A convertible disk returns true without any tip.
            return true;
        }

        /// <summary>
        /// The size of the new partition the user adjusted, in MiB (the command parameter).
        /// </summary>
        public DelegateCommand ExecuteSpaceAdjustCompleted { get; }
    }
}
