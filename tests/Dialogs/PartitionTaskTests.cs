using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WindowsPartitionManager.Dialogs.PartitionManageTaskDialogs;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Models.PartitionManagerBaseModel;
using Xunit;
using WindowsPartitionManager.Common;

namespace Tests.Dialogs
{
    /// <summary>
    /// The partition tasks' requests to the base library, with no base library running here, and
    /// the rules the task dialogs rest on.
    /// </summary>
    public class PartitionTaskTests
    {
        private static PartitionInfo Part(DiskInfo disk, long offset, double size, FileSystemType fs = FileSystemType.NTFS, PartitionType type = PartitionType.Primary)
        {
            PartitionInfo part = new PartitionInfo { Id = Guid.NewGuid(), Uuid = "u" + offset, Device_id = "v" + offset, Mount_point = "D:", Disk_offset = offset, Total_size = size, System_type = fs, Partition_type = type, OwerDisk = disk };
            disk.Partitions.Add(part);
            return part;
        }

        [Fact]
        public void TaskCodesTellSuccessFailureAndCancel()
        {
            Assert.Equal(FormatErrCode.BaseLib_OP_Init_OK, CommonHelper.GetTaskCode(new BaseLibCommunicationReceiveInfo { Status = StatusType.Finish }));
            Assert.Equal(FormatErrCode.BaseLib_OP_Format_Failed, CommonHelper.GetTaskCode(new BaseLibCommunicationReceiveInfo { Status = StatusType.Fault }));
            Assert.Equal(FormatErrCode.BaseLib_OP_Format_Failed, CommonHelper.GetTaskCode(null));
            Assert.True(CommonHelper.IsFailedCodeCancelTask((FormatErrCode)ErrorCode.User_Cancel));
            Assert.False(CommonHelper.IsFailedCodeCancelTask((FormatErrCode)ErrorCode.Failed_Unkonow));
        }

        [Fact]
        public async Task InitialisingADiskRunsItsKeptRequestAndReportsTheFailure()
        {
            DiskInfo disk = new DiskInfo { Index = 1, Device_id = @"\\.\PhysicalDrive1" };
            var done = new TaskCompletionSource<(TaskInfo, FormatErrCode)>();
            disk.InitDiskOperate((text, progress, speed, status) => { }, (task, code) => done.TrySetResult((task, code)));
            Assert.Equal((null, FormatErrCode.BaseLib_OP_Format_Failed), await done.Task);

            disk.InitDiskVariableInit(new BaseLibCommunicationSendInfo<PartitionManagerInitDiskModel>(new PartitionManagerInitDiskModel { Disk_path = disk.Device_id, Other_op_info = new InitDiskOtherOpenInfo { Is_mbr = true } }));
            done = new TaskCompletionSource<(TaskInfo, FormatErrCode)>();
            disk.InitDiskOperate((text, progress, speed, status) => { }, (task, code) => done.TrySetResult((task, code)));
            (TaskInfo ran, FormatErrCode result) = await done.Task;
            Assert.Same(disk, ran.SourceDisk);
            Assert.Equal(PartitionOperationType.InitializationDisk, ran.Type);
            Assert.NotEqual(FormatErrCode.BaseLib_OP_Init_OK, result);
        }

        [Fact]
        public void AFormatTargetIsTheSourceWithTheNewLabelAndFileSystem()
        {
            DiskInfo disk = new DiskInfo { Index = 2 };
            PartitionInfo source = Part(disk, 1048576, 4096, FileSystemType.exFAT);
            var request = new BaseLibCommunicationSendInfo<PartitionManagerFormatPartitionData>(new PartitionManagerFormatPartitionData
            {
                Other_op_info = new PartitionManagerFormatPartitionOperationInfo { Target_part_info = new PartitionInfo { Name = "Data", System_type = FileSystemType.NTFS } }
            });
            PartitionInfo target = new PartitionInfo();

            target.FormatPartitionVariableInit(disk, source, request);

            Assert.Same(target, request.Data.Other_op_info.Target_part_info);
            Assert.Equal((source.Uuid, source.Disk_offset, source.Total_size, source.Mount_point), (target.Uuid, target.Disk_offset, target.Total_size, target.Mount_point));
            Assert.Equal(("Data", FileSystemType.NTFS, 4096d), (target.Name, target.System_type, target.Free_size));
        }

        [Fact]
        public async Task AFormatWithoutTheBaseLibraryEndsInAFaultAndHandsOnNoTask()
        {
            DiskInfo disk = new DiskInfo { Index = 2, Device_id = @"\\.\PhysicalDrive2" };
            var request = new BaseLibCommunicationSendInfo<PartitionManagerFormatPartitionData>(new PartitionManagerFormatPartitionData
            {
                Other_op_info = new PartitionManagerFormatPartitionOperationInfo { Target_part_info = new PartitionInfo { Name = "Data", System_type = FileSystemType.NTFS } }
            });
            PartitionInfo target = new PartitionInfo();
            target.FormatPartitionVariableInit(disk, Part(disk, 1048576, 4096), request);
            var done = new TaskCompletionSource<(TaskInfo, bool, FormatErrCode)>();

            target.FormatPartitionInvokeOperate((bytes, percent, speed, text, status) => { }, (task, cancelled, code) => done.TrySetResult((task, cancelled, code)));

            Assert.Equal((null, false, (FormatErrCode)ErrorCode.CheckBaseLibraryFailed), await done.Task);
            Assert.Equal(((int)PartitionManagerRequestCmdType.FormatPartition, ControlCmdType.BaseLib_Partition_Manage_Task), (request.Request_cmd, request.Control_cmd));
            Assert.True(request.Has_data && request.Data_size > 0);
        }

        [Fact]
        public void FreeLettersAreTheUnusedOnesFromCToZ()
        {
            List<string> letters = DiskHelper.GetLogicalDrives();
            HashSet<char> used = new HashSet<char>(Environment.GetLogicalDrives().Select(d => char.ToUpperInvariant(d[0])));

            Assert.All(letters, l => Assert.Matches("^[C-Z]:$", l));
            Assert.DoesNotContain(letters, l => used.Contains(l[0]));
            Assert.Equal(Enumerable.Range('C', 24).Count(c => !used.Contains((char)c)), letters.Count);
        }

        [Fact]
        public void MergeRulesFindTheNextPartitionCephVolumesAndTheExtendedParent()
        {
            DiskInfo disk = new DiskInfo { Total_size = 10000 };
            PartitionInfo first = Part(disk, 0, 1000);
            PartitionInfo extended = Part(disk, 1000, 5000, FileSystemType.UnKnown, PartitionType.Extended);
            PartitionInfo ceph = Part(disk, 2000, 1000, FileSystemType.Ceph, PartitionType.Logical);
            PartitionInfo meta = Part(disk, 3000, 1000, FileSystemType.CephBackground, PartitionType.Logical);

            Assert.Equal(new[] { extended }, first.After);
            Assert.Empty(meta.After);
            Assert.True(CephCommon.IsCephPartitionByMetaDataPartition(ceph, ceph.After));
            Assert.False(CephCommon.IsCephPartitionByMetaDataPartition(first, first.After));
            Assert.Same(extended, CephCommon.ParentPartition(ceph));
            Assert.Null(CephCommon.ParentPartition(first));

            PartitionInfo copy = first.DeepCopy();
            Assert.True(copy.DeepEqual(first));
            copy.ClearPartitionRelevantInfo();
            Assert.False(copy.DeepEqual(first));
            Assert.Equal((null, null, 0L, 1000d), (copy.Uuid, copy.Mount_point, copy.Disk_offset, copy.Total_size));
        }

        [Fact]
        public void AVolumeTaskWithoutTheBaseLibraryDoesNotRun()
        {
            var data = new PartitionManagerResizeMovePartitionData { Disk_index = 1, Other_op_info = new PartitionManagerResizeMoveOperationInfo { Resize_parts = new List<PartitionManagerResizePartInfo>() } };

            PEModuleInterface.VolumeDispatchResult result = PEModuleInterface.VolumeDipartDispatcher(data);

            Assert.False(result.IsRunSuccess);
            Assert.Equal(StatusType.Fault, result.Reply.Status);
        }
    }
}
