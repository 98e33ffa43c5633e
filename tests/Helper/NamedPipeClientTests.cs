using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.ViewModels;
using Xunit;

namespace Tests.Helper
{
    /// <summary>
    /// The partition helper's clients against a peer in the test: a process under the helper's
    /// name, and the two pipes served here.
    /// </summary>
    [Collection("PartitionHelperPipes")]
    public class NamedPipeClientTests : PartitionHelperPeer
    {
        [Fact]
        public void PartitionAnalysSendsItsCommandAndReadsTheClusterMap()
        {
            NamedPipeClient client = NamedPipeClient.Instance;
            Connect(client);
            var peer = Task.Run(() =>
            {
                JObject request = ReadRequest();
                Reply("{\"Cmd\":36,\"Error_code\":0,\"Data\":{\"Total_clusters\":100,\"Used_clusters\":40,"
                    + "\"Data_info\":[{\"Start\":8,\"Count_total\":10,\"count_used\":4,\"Data_type\":1,\"Info_type\":1}]}}");
                return request;
            });

            PipeReturnResult<ClusterAreaInfoCollection> result = client.PartitionAnalys(
                new PartitionAnalysMsg { Volume_id = @"\\?\Volume{1}\", Block_count = 100, filesystem_type = FileSystemType.NTFS });

            JObject sent = peer.Result;
            Assert.Equal(36, (int)sent["Cmd"]);
            Assert.Equal(@"\\?\Volume{1}\", (string)sent["Data"]["Volume_id"]);
            Assert.Equal(100, (long)sent["Data"]["Block_count"]);
            Assert.Equal(ErrorCode.None, result.Error_code);
            Assert.Equal(40, result.Data.Used_clusters);
            ClusterAreaInfo area = Assert.Single(result.Data.Data_info);
            Assert.Equal(8, area.Start);
            Assert.Equal(DataType.Sector, area.Data_type);
            Assert.Equal(InfoType.Mft, area.Info_type);
        }

        /// <summary>
        /// The command the code calls ChangeFileSystemWithChek goes out as CheckFileSystemSize (33); a
        /// failed check lets the change go ahead.
        /// </summary>
        [Theory]
        [InlineData("{\"Cmd\":33,\"Error_code\":0,\"Data\":false}", false)]
        [InlineData("{\"Cmd\":33,\"Error_code\":1408,\"Data\":false,\"Message\":\"format\"}", true)]
        public void CheckFileSystemSizeAnswersTheHelpersVerdictOrTrueOnFailure(string reply, bool expected)
        {
            NamedPipeClient client = NamedPipeClient.Instance;
            Connect(client);
            var peer = Task.Run(() =>
            {
                JObject request = ReadRequest();
                Reply(reply);
                return request;
            });

            bool allowed = client.CheckFileSystemSize(new ChekcFileSystemMsg { Disk_id = "disk0", Start_offset = 1048576, Part_size = 4096, Filesystem_type = 3 });

            Assert.Equal(33, (int)peer.Result["Cmd"]);
            Assert.Equal(1048576UL, (ulong)peer.Result["Data"]["Start_offset"]);
            Assert.Equal(expected, allowed);
        }

        public enum PeerFault
        {
            NoReply,
            ClosesPipe,
            NullReply,
            BrokenJson
        }

        [Theory]
        [InlineData(PeerFault.NoReply, ErrorCode.SrvTimeOut)]
        [InlineData(PeerFault.ClosesPipe, ErrorCode.SrvCrash)]
        [InlineData(PeerFault.NullReply, ErrorCode.RetFormaterror)]
        [InlineData(PeerFault.BrokenJson, ErrorCode.SrvCrash)]
        public void AFailedExchangeComesBackAsAnErrorCode(PeerFault fault, ErrorCode expected)
        {
            NamedPipeClient client = NamedPipeClient.Instance;
            Connect(client);
            client.TimeOut = 3000;
            var peer = Task.Run(() =>
            {
                ReadRequest();
                switch (fault)
                {
                    case PeerFault.ClosesPipe:
                        _replies.Dispose();
                        break;
                    case PeerFault.NullReply:
                        Reply("null");
                        break;
                    case PeerFault.BrokenJson:
                        Reply("{\"Cmd\":");
                        break;
                }
            });

            PipeReturnResult<int> result;
            try
            {
                result = client.GetVolumeNumber(new VolumeNumberGetMsg { Volume_id = "v" });
            }
            finally
            {
                client.TimeOut = 600 * 1000;
            }

            peer.Wait(5000);
            Assert.Equal(expected, result.Error_code);
        }

        [Fact]
        public void AReplyThatComesAfterItsCallTimedOutIsNotTakenForTheNextCallsReply()
        {
            NamedPipeClient client = NamedPipeClient.Instance;
            Connect(client);
            client.TimeOut = 1000;
            // Two reads on one pipe split the replies at random, so the exchange is tried a few times.
            var peer = Task.Run(() =>
            {
                for (int i = 0; i < 3; i++)
                {
                    ReadRequest();
                    ReadRequest();
                    Task.Delay(100).Wait();
                    // The late reply and the next one come together, as from a helper that caught up.
                    byte[] late = Encoding.UTF8.GetBytes("{\"Cmd\":37,\"Error_code\":0,\"Data\":1}"), next = Encoding.UTF8.GetBytes("{\"Cmd\":37,\"Error_code\":0,\"Data\":2}");
                    _replies.Write([.. BitConverter.GetBytes(late.Length), .. late, .. BitConverter.GetBytes(next.Length), .. next]);
                }
            });

            try
            {
                for (int i = 0; i < 3; i++)
                {
                    Assert.Equal(ErrorCode.SrvTimeOut, client.GetVolumeNumber(new VolumeNumberGetMsg { Volume_id = "late" }).Error_code);
                    PipeReturnResult<int> next = client.GetVolumeNumber(new VolumeNumberGetMsg { Volume_id = "next" });
                    Assert.Equal((ErrorCode.None, 2), (next.Error_code, next.Data));
                }
            }
            finally
            {
                client.TimeOut = 600 * 1000;
            }
        }

        [Fact]
        public void QueryClientPollsTheMovedSize()
        {
            NamedPipeClientQuery client = NamedPipeClientQuery.Instance;
            Connect(client);
            var peer = Task.Run(() =>
            {
                JObject request = ReadRequest();
                Reply(JsonConvert.SerializeObject(new PipeReturnResult<double> { Cmd = PipeMsgCmd.GetMovedSize, Data = 1536.5 }));
                return request;
            });

            PipeReturnResult<double> moved = client.GetMovedSize();

            Assert.Equal(56, (int)peer.Result["Cmd"]);
            Assert.Equal("", (string)peer.Result["Data"]);
            Assert.Equal(1536.5, moved.Data);
        }

        [Fact]
        public void EraseSendsThePartitionsRangeAndItsPassesAndReadsWhichDisksFailed()
        {
            NamedPipeClient client = NamedPipeClient.Instance;
            Connect(client);
            var peer = Task.Run(() =>
            {
                JObject request = ReadRequest();
                Reply("{\"Cmd\":60,\"Error_code\":0,\"Data\":{\"Success\":[],\"Fail\":[{\"Disk_path\":\"disk1\",\"Zone\":[{\"Start\":1024,\"End\":5120,\"Error_code\":0}]}]}}");
                return request;
            });
            var disk = new DiskInfo { Device_id = "disk1", Total_size = 10000 };
            disk.Partitions.Add(new PartitionInfo { Disk_offset = 1024, Total_size = 4096 });

            PipeReturnResult<DiskDataParsePipeMsgReceiveInfo> result = client.StartDataParse(DiskDataParseVM.DataParseRequest(disk, disk.Partitions[0], 3)).Result;

            JObject sent = peer.Result;
            Assert.Equal(60, (int)sent["Cmd"]);
            Assert.Equal(3, (int)sent["Data"]["Passes"]);
            Assert.Equal("disk1", (string)sent["Data"]["Parse_disk_info"][0]["Disk_path"]);
            Assert.Equal((1024L, 5120L), ((long)sent["Data"]["Parse_disk_info"][0]["Zone"][0]["Start"], (long)sent["Data"]["Parse_disk_info"][0]["Zone"][0]["End"]));
            Assert.Equal("disk1", Assert.Single(result.Data.Fail).Disk_path);
        }

        [Fact]
        public void TableConversionSendsTheDiskAndReadsWhetherItWasConverted()
        {
            NamedPipeClient client = NamedPipeClient.Instance;
            Connect(client);
            var peer = Task.Run(() =>
            {
                JObject request = ReadRequest();
                Reply("{\"Cmd\":16,\"Error_code\":0,\"Data\":true}");
                return request;
            });

            PipeReturnResult<bool> result = client.StartConvertFormat(new DiskInfo { Device_id = "disk2", Dpt_type = PartitionTableType.MBR }).Result;

            Assert.Equal(16, (int)peer.Result["Cmd"]);
            Assert.Equal(("disk2", (int)PartitionTableType.MBR), ((string)peer.Result["Data"]["Device_id"], (int)peer.Result["Data"]["Dpt_type"]));
            Assert.True(result.Data);
        }
    }
}
