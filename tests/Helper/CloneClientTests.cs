using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;
using CloneProgressInfo = WindowsPartitionManager.Helper.CloneProgressInfo;
using Xunit;

namespace Tests.Helper
{
    /// <summary>
    /// The clone pages' back-end calls against a peer in the test that stands in for the partition
    /// helper: a process under its name and the two pipes served here.
    /// </summary>
    [Collection("PartitionHelperPipes")]
    public class CloneClientTests : PartitionHelperPeer
    {
        private readonly string _state = Path.Combine(Directory.CreateTempSubdirectory().FullName, "CloneState.json");

        public CloneClientTests()
        {
            BindingStaticValueCollection.FilePath = _state;
        }

        /// <summary>
        /// Reads one request and answers it with the reply.
        /// </summary>
        private Task<JObject> Answer(string reply)
        {
            return Task.Run(() =>
            {
                JObject request = ReadRequest();
                Reply(reply);
                return request;
            });
        }

        /// <summary>
        /// Clone of the system disk: before it copies, the silent copy has the helper remove the old
        /// shadow copies of the source's partitions (DeleteShadowCopy, 34).
        /// </summary>
        [Fact]
        public void SystemCloneClearsTheSourcesShadowCopiesFirst()
        {
            DiskInfo source = new DiskInfo { Index = 0 };
            source.Partitions.Add(new PartitionInfo { Uuid = "p1", Mount_point = "C" });
            source.Partitions.Add(new PartitionInfo { Uuid = "p2" });
            Connect(NamedPipeClient.Instance);
            Task<JObject> peer = Answer("{\"Cmd\":34,\"Error_code\":0,\"Data\":true}");

            int state = SilentCopy.Instance.RunState(source, new DiskInfo { Index = 1 }, source.Partitions[0]);

            Assert.Equal(0, state);
            Assert.Equal(34, (int)peer.Result["Cmd"]);
            Assert.Equal(new[] { "p1", "p2" }, peer.Result["Data"].Values<string>());
        }

        /// <summary>
        /// Clone of a data disk: it goes out as DiskClone (21) with the source's id and the target
        /// disk; the page hears the start, then the end, full or failed with the helper's code.
        /// </summary>
        [Theory]
        [InlineData(0, CloneState.CLONE_PROGRESS_END, 100)]
        [InlineData(1477, CloneState.CLONE_ERROR, 0)]
        public void DataDiskCloneRunsThroughTheHelperAndReportsItsEnd(int errorCode, CloneState end, double percent)
        {
            DiskInfo source = new DiskInfo { Index = 0, Device_id = "disk0" };
            source.Partitions.Add(new PartitionInfo { Total_size = 5 * 1048576, Free_size = 1048576, System_type = FileSystemType.NTFS });
            DiskInfo target = new DiskInfo { Index = 1, Device_id = "disk1" };
            target.Partitions.Add(new PartitionInfo { OwerDisk = target });
            DiskDataService.Instance.BasicInfo = new BasicInfo { SourceDiskInfo = source, TargetDiskInfo = target };
            Connect(NamedPipeClient.Instance);
            Task<JObject> peer = Answer("{\"Cmd\":21,\"Error_code\":" + errorCode + ",\"Data\":\"\"}");
            var reports = new List<CloneProgressInfo>();
            Action<CloneProgressInfo> listen = reports.Add;
            CallLib.CloneProgressChanged += listen;
            try
            {
                CallLib.CloneCtrl(MyNative.CloneCmdType.Start_clone_disk);
            }
            finally
            {
                CallLib.CloneProgressChanged -= listen;
            }

            Assert.Equal(21, (int)peer.Result["Cmd"]);
            Assert.Equal("disk0", (string)peer.Result["Data"]["Source_disk_id"]);
            Assert.Equal("disk1", (string)peer.Result["Data"]["Target_disk_info"]["Device_id"]);
            Assert.Equal(new[] { CloneState.CLONE_START, end }, reports.Select(e => e.code));
            CloneProgressInfo last = reports.Last();
            Assert.Equal(("1", 1, 4, errorCode, percent), (last.key, last.diskNo, last.TotalProcessSize, last.uRetCode, last.iPercent));
            Assert.Equal(1, BindingStaticValueCollection.GetValue<DiskInfo>(CloneDiskHandler.TargetDiskValue).Index);
        }

        /// <summary>
        /// Clone of a partition: its progress is read from the helper (CloneInfo, 23) and handed to
        /// the page as the JSON it reads.
        /// </summary>
        [Fact]
        public void PartitionCloneProgressComesFromTheQueryClient()
        {
            Connect(NamedPipeClientQuery.Instance);
            Task<JObject> peer = Answer("{\"Cmd\":23,\"Error_code\":0,\"Data\":{\"ClonedSize\":2048,\"Letter\":\"E\"}}");
            CloneProgressInfo progress = null;

            LibHelper.LogInfoLib.ReadTask(e => progress = e.Data.JsonStringToEntity<CloneProgressInfo>());

            Assert.Equal(23, (int)peer.Result["Cmd"]);
            Assert.Equal((2048L, "E"), (progress.ClonedSize, progress.Letter));
        }
    }
}
