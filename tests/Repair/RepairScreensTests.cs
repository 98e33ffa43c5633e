using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;
using Xunit;
using static WindowsPartitionManager.Models.RepairOemPointModels.CommunicationClientNotice;

namespace Tests.Repair
{
    /// <summary>
    /// The partition recovery and repair screens' own rules: the boot-repair pipe client against a
    /// peer in the test, the repair client's local notices, the OEM repair's shared data, the repair
    /// menu's partition states, and the lost-partition recovery's layout and request.
    /// </summary>
    public class RepairScreensTests
    {
        private static string Reply(StatusType status, ErrorCode error, string data)
        {
            return JsonConvert.SerializeObject(new BaseLibCommunicationInfo<string> { Status = status, Error_code = error, Data = data });
        }

        /// <summary>
        /// The peer reads the request and answers with the replies made from it.
        /// </summary>
        private static Task<string> Peer(string pipeName, Func<string, string[]> replies)
        {
            var server = new NamedPipeServerStream(pipeName, PipeDirection.InOut, 1);
            return Task.Run(() =>
            {
                using (server)
                {
                    server.WaitForConnection();
                    StreamString stream = new StreamString(server);
                    string request = stream.ReadData();
                    foreach (string reply in replies(request))
                    {
                        stream.SendData(reply);
                    }
                    return request;
                }
            });
        }

        [Fact]
        public async Task TheBootRepairGoesToTheServiceAndItsProgressComesBack()
        {
            string pipeName = "RepairTest" + Guid.NewGuid().ToString("N");
            Task<string> peer = Peer(pipeName, request =>
            {
                int disk = JsonConvert.DeserializeObject<BaseLibCommunicationSendInfo<RepairBootPipeMsgSendInfo>>(request).Data.Disk_number;
                return new[] { Reply(StatusType.Excuting, ErrorCode.None, "step of disk " + disk), Reply(StatusType.Finish, ErrorCode.None, "done") };
            });
            var progress = new List<string>();
            var failed = new List<ErrorCode>();
            var request = new BaseLibCommunicationSendInfo<RepairBootPipeMsgSendInfo> { Module_id = ModuleIdType.RepairUEFIServiceModuleId, Data = new RepairBootPipeMsgSendInfo { Disk_number = 2, TargetDrive = @"E:\" } };

            using (PipeClient client = new PipeClient(pipeName))
            {
                client.Start(request, e => progress.Add(e.Data), failed.Add);
            }
            PipeCallback.ExecuteRepairFileProgressCallback("local");

            Assert.Contains("\"TargetDrive\":\"E:\\\\\"", await peer);
            Assert.Equal(new[] { "step of disk 2", "done", "local" }, progress);
            Assert.Empty(failed);
        }

        [Fact]
        public async Task AFailingOrMissingRepairServiceReportsItsError()
        {
            string pipeName = "RepairTest" + Guid.NewGuid().ToString("N");
            Task<string> peer = Peer(pipeName, request => new[] { Reply(StatusType.Fault, ErrorCode.Failed_OpenDisk, null) });
            var failed = new List<ErrorCode>();
            using (PipeClient client = new PipeClient(pipeName))
            {
                client.Start(new BaseLibCommunicationSendInfo<RepairBootPipeMsgSendInfo>(), e => { }, failed.Add);
            }
            await peer;
            using (PipeClient client = new PipeClient("RepairTestNoService" + Guid.NewGuid().ToString("N")))
            {
                client.Start(new BaseLibCommunicationSendInfo<RepairBootPipeMsgSendInfo>(), e => { }, failed.Add);
            }

            Assert.Equal(new[] { ErrorCode.Failed_OpenDisk, ErrorCode.SrvCrash }, failed);
        }

        [Fact]
        public void TheLostPartitionScanEndsWithNothingFoundWhenNoRepairHelperAnswers()
        {
            var ended = new List<int>();
            Action<int> completed = ended.Add;
            NamedPipeDiskRepair.Instance.ScanCompleted += completed;
            try
            {
                NamedPipeDiskRepair.Instance.Start(new RepairStareMethod { Disk_id = DiskScan.ToDiskId(9), Scan = 1 });
            }
            finally
            {
                NamedPipeDiskRepair.Instance.ScanCompleted -= completed;
            }

            Assert.Equal(new[] { 0 }, ended);
        }

        /// <summary>
        /// The repair helper closes its pipes at a scan's end; the next scan of the run connects
        /// again and finds what the helper reports.
        /// </summary>
        [Fact]
        public void ASecondLostPartitionScanFindsAgainAfterTheHelperClosedItsPipes()
        {
            string found = JsonConvert.SerializeObject(new PipeRepairReturnResult<NamedPipeDiskRepair.ScanPartitionInfo>
            {
                Type = 1,
                Data = new NamedPipeDiskRepair.ScanPartitionInfo { Is_valid = true, VolPartition = new Volume { Name = "Lost" } }
            });
            var ended = new List<int>();
            Action<int> completed = ended.Add;
            NamedPipeDiskRepair.Instance.ScanCompleted += completed;
            try
            {
                for (int scan = 0; scan < 2; scan++)
                {
                    Task peer = Task.Run(() =>
                    {
                        using var requests = new NamedPipeServerStream("WindowsPartitionManager_diskrepair_method", PipeDirection.In);
                        using var replies = new NamedPipeServerStream("WindowsPartitionManager_rddiskrepair_method", PipeDirection.Out);
                        requests.WaitForConnection();
                        replies.WaitForConnection();
                        new StreamString(requests).ReadData();
                        new StreamString(replies).SendData(found);
                    });
                    NamedPipeDiskRepair.Instance.Start(new RepairStareMethod { Disk_id = DiskScan.ToDiskId(1), Scan = 1 });
                    peer.Wait(5000);
                }
            }
            finally
            {
                NamedPipeDiskRepair.Instance.ScanCompleted -= completed;
            }

            Assert.Equal(new[] { 1, 1 }, ended);
        }

        [Fact]
        public void TheRepairsLocalNoticesStayWithTheScreens()
        {
            var received = new List<(int, object)>();
            Action<int, object> listener = (command, data) => received.Add((command, data));
            var progress = new PartitionRepairProgressInfo { Progress = 0.5 };
            CommunicationClient.Instance.Received += listener;
            try
            {
                BaseLibCommunicationReceiveInfo answer = CommunicationClient.Instance.SendRequest(new BaseLibCommunicationSendInfo<PartitionRepairProgressInfo>
                {
                    Request_cmd = (int)LocalCommType.LocalCmdPartitionRepairProgressInfo,
                    Data = progress
                });
                Assert.Equal((ExitCodeDefine.Success, StatusType.Finish), (answer.ExitCode, answer.Status));
            }
            finally
            {
                CommunicationClient.Instance.Received -= listener;
            }

            Assert.Equal(((int)LocalCommType.LocalCmdPartitionRepairProgressInfo, (object)progress), received.Single());
        }

        [Fact]
        public void TheOemRepairsSharedDataStandsChangedAfterAFailureUntilCleared()
        {
            var store = new BaseDataManager();
            Assert.Null(store.GetShareData("RepairErrorCode"));

            var disk = new DiskInfo { Index = 1 };
            store.SetShareData(nameof(store.NeedPreviewDiskInfo), disk);
            store.SetShareData("RepairErrorCode", ErrorCode.Success);
            Assert.True(store.IsBaseData());
            Assert.Same(disk, store.NeedPreviewDiskInfo);

            store.SetShareData("RepairErrorCode", ErrorCode.SrvCrash);
            store.SetShareData(nameof(store.OperateMsg), "failed");
            Assert.False(store.IsBaseData());
            Assert.Equal("failed", store.OperateMsg);

            store.Clear();
            Assert.True(store.IsBaseData());
            Assert.Null(store.NeedPreviewDiskInfo);
        }

        [Fact]
        public void TheRepairMenuTellsWhichPartitionsNeedRepair()
        {
            var disk = new DiskInfo { Dpt_type = PartitionTableType.GPT };
            var system = new PartitionInfo { Is_system_partition = true, Total_size = 100, System_type = FileSystemType.NTFS, Can_read = true, OwerDisk = disk };
            var raw = new PartitionInfo { Total_size = 100, System_type = FileSystemType.Unknown, OwerDisk = disk };
            disk.Partitions.Add(system);
            disk.Partitions.Add(raw);

            Assert.Equal(RepairPartitionSymbol.UnpairedSP, system.RepairPartitionSymbol);
            Assert.Equal(RepairPartitionSymbol.RawFileSystem, raw.RepairPartitionSymbol);

            disk.Partitions.Add(new PartitionInfo { Partition_type = PartitionType.EFI, Total_size = 100, System_type = FileSystemType.FAT32, Can_read = true });
            Assert.Equal(RepairPartitionSymbol.OK, system.RepairPartitionSymbol);
            Assert.True(disk.IsEFIBootPartExist);
            Assert.Equal("RepairPartitionSymbol_OK", system.RepairPartitionValue);
        }

        [Fact]
        public void TheRecoveryLaysTheDiskOutWithWhatTheScanFound()
        {
            var disk = new DiskInfo { Index = 1, Usable_start_offset = 1024, Usable_end_offset = 10240, Is_dynamic = false };
            disk.Partitions.Add(new PartitionInfo { Index = 1, Disk_offset = 1024, Actual_size = 2048 });
            BasicPartitionInfo found = DiskScan.ToPartition(new Volume { Name = "Lost", Disk_offset = 5120, Total_size = 1024, Filesystem_type = FileSystemType.NTFS });

            DiskInfo recovery = DiskScan.UpdateDiskListWithLostParitions(new[] { disk }).Single();
            Assert.IsType<BasicDiskInfo>(recovery);
            Assert.IsType<BasicPartitionInfo>(recovery.Partitions.Single());
            Assert.NotSame(disk.Partitions[0], recovery.Partitions[0]);

            DiskInfoManager.CalculationOfDiskParitioning(recovery, recovery.Partitions.Concat(new[] { found }).ToList(), out List<PartitionInfo> layout);
            Assert.Equal(new[] { (1024L, 2048L, false), (3072L, 2048L, true), (5120L, 1024L, false), (6144L, 4096L, true) },
                layout.Select(p => (p.Disk_offset, p.Actual_size, p is UnallocatedPartitionInfoBase)));
            Assert.True(PartitionMisc.CheckPartitionInPartitionList(found, new[] { (BasicPartitionInfo)recovery.Partitions[0], found }, out uint index));
            Assert.Equal(1u, index);
        }

        [Fact]
        public void TheRecoveryRequestNamesEachPartitionOnceAndItsDiskInTheCommandFile()
        {
            var deletes = DeletePartition.TransDeletePartitions(new[] { new PartitionInfo { Disk_offset = 4096 }, new PartitionInfo { Disk_offset = 1024 } })
                .Concat(DeletePartition.TransDeletePartitions(new[] { new PartitionInfo { Disk_offset = 4096 } })).ToList();
            Assert.Equal(new[] { 1024L, 4096L }, DeletePartition.TransDeletePartitionCollections(deletes).Select(d => d.Start_offset));

            var command = new RepairAndOptKernelHandler { CtrlCmd = (int)ControlCmdType.REPAIRANDOPT, DiskNumber = 3, Data = "{}" };
            RepairAndOptKernelHandler read = RepairAndOptKernelHandler.FromXml(command.ToXml());
            Assert.Equal((3, (int)ControlCmdType.REPAIRANDOPT, "{}"), (read.DiskNumber, read.CtrlCmd, read.Data));
            Assert.Equal("3A", DiskScan.ToDiskId(read.DiskNumber));
        }
    }
}
