using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Models.PartitionManagerBaseModel;
using WindowsPartitionManager.Common;

namespace WindowsPartitionManager.Dialogs.PartitionManageTaskDialogs
{
    using Global = WindowsPartitionManager.Global.Global;

    /// <summary>
    /// The tasks a disk or partition runs through the base library: a task keeps its request
    /// until it is run.
    /// </summary>
    public static class PartitionTaskExtensions
    {
        private static readonly ConditionalWeakTable<DiskInfo, BaseLibCommunicationSendInfo<PartitionManagerInitDiskModel>> initDiskRequests = new ConditionalWeakTable<DiskInfo, BaseLibCommunicationSendInfo<PartitionManagerInitDiskModel>>();
        private static readonly ConditionalWeakTable<PartitionInfo, BaseLibCommunicationSendInfo<PartitionManagerFormatPartitionData>> formatRequests = new ConditionalWeakTable<PartitionInfo, BaseLibCommunicationSendInfo<PartitionManagerFormatPartitionData>>();

        public static void InitDiskVariableInit(this DiskInfo disk, BaseLibCommunicationSendInfo<PartitionManagerInitDiskModel> request)
        {
            initDiskRequests.AddOrUpdate(disk, request);
        }

        /// <summary>
        /// Writes the new partition table; the log gets the result line, done the task and its code.
        /// </summary>
        public static void InitDiskOperate(this DiskInfo disk, Action<string, double, double, LogStatus?> log, Action<TaskInfo, FormatErrCode> done)
        {
            TaskInfo task = new TaskInfo { SourceDisk = disk, Type = PartitionOperationType.InitializationDisk };
            Run(task, PartitionManagerRequestCmdType.InitDiskType, initDiskRequests.TryGetValue(disk, out var request) ? request : null, log, (t, code) => done(t, code));
        }

        /// <summary>
        /// Reads the disks again, so the new table shows.
        /// </summary>
        public static void AfterInitDiskRefreshCurrentDiskLayOutView(this DiskInfo disk)
        {
            Global.GetInstance().GetPartitionManageHandle().ClearData();
        }

        /// <summary>
        /// Makes this partition the formatted copy of the source (its place, size and letter, the
        /// request's label and file system) and the target of the request.
        /// </summary>
        public static void FormatPartitionVariableInit(this PartitionInfo target, DiskInfo disk, PartitionInfo source, BaseLibCommunicationSendInfo<PartitionManagerFormatPartitionData> request)
        {
            PartitionInfo wanted = request.Data.Other_op_info.Target_part_info;
            target.Id = source.Id;
            target.Uuid = source.Uuid;
            target.Index = source.Index;
            target.Device_id = source.Device_id;
            target.Disk_offset = source.Disk_offset;
            target.Actual_size = source.Actual_size;
            target.Total_size = source.Total_size;
            target.Free_size = source.Total_size;
            target.Partition_type = source.Partition_type;
            target.Mount_point = source.Mount_point;
            target.OwerDisk = disk;
            target.Name = wanted.Name;
            target.System_type = wanted.System_type;
            request.Data.Other_op_info.Target_part_info = target;
            formatRequests.AddOrUpdate(target, request);
        }

        /// <summary>
        /// Formats the partition; progress gets the result line, done the task (only when the base
        /// library's code is success), whether it was cancelled and its code.
        /// </summary>
        public static void FormatPartitionInvokeOperate(this PartitionInfo target, Action<long, double, double, string, LogStatus?> progress, Action<TaskInfo, bool, FormatErrCode> done)
        {
            TaskInfo task = new TaskInfo { Target = target, Type = PartitionOperationType.FormatPartition };
            Run(task, PartitionManagerRequestCmdType.FormatPartition, formatRequests.TryGetValue(target, out var request) ? request : null,
                (text, percent, speed, status) => progress(0, percent, speed, text, status),
                (t, code) => done(code == FormatErrCode.BaseLib_OP_Init_OK ? t : null, CommonHelper.IsFailedCodeCancelTask(code), code));
        }

        /// <summary>
        /// Marks the logical partitions of the target's disk as related to a task that rewrites
        /// the disk's partition table (or clears the mark).
        /// </summary>
        public static void ModifyRelatedLogicParition(this PartitionInfo part, PartitionInfo target, bool isTableTask)
        {
            IEnumerable<PartitionInfo> partitions = target.OwerDisk?.Partitions ?? Enumerable.Empty<PartitionInfo>();
            foreach (PartitionInfo logical in partitions.Where(p => p.Partition_type.HasFlag(PartitionType.Logical)))
            {
                logical.IsRelated = isTableTask;
            }
        }

        internal static void Forget(TaskInfo task)
        {
            if (task.SourceDisk != null)
                initDiskRequests.Remove(task.SourceDisk);
            if (task.Target != null)
                formatRequests.Remove(task.Target);
        }

        private static void Run<T>(TaskInfo task, PartitionManagerRequestCmdType cmd, BaseLibCommunicationSendInfo<T> request, Action<string, double, double, LogStatus?> log, Action<TaskInfo, FormatErrCode> done)
        {
            if (request == null)
            {
                done(null, FormatErrCode.BaseLib_OP_Format_Failed);
                return;
            }
            CommunicateBaseLib.SendPartitionManagerRequest(cmd, request, reply =>
            {
                FormatErrCode code = CommonHelper.GetTaskCode(reply);
                log($"{cmd}: {reply?.Status} {reply?.Error_code}", 100, 0, code == FormatErrCode.BaseLib_OP_Init_OK ? LogStatus.Msg_Success : null);
                done(task, code);
            });
        }
    }
}
