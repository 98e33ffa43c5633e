using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;
using Xunit;

namespace Tests.Backup
{
    /// <summary>
    /// The link to the backup agent against an agent played here: the two pipes served by the test.
    /// </summary>
    [Collection("BackupProxy")]
    public class BackupProxySendingHelperTests : IDisposable
    {
        private readonly BlockingCollection<BaseLibCommunicationInfo<string>> received = new BlockingCollection<BaseLibCommunicationInfo<string>>();
        private readonly Action<BaseLibCommunicationInfo<string>> onReceived;

        public BackupProxySendingHelperTests()
        {
            onReceived = received.Add;
            BackupProxySendingHelper.Instance.Received += onReceived;
        }

        public void Dispose()
        {
            BackupProxySendingHelper.Instance.Received -= onReceived;
            BackupProxySendingHelper.Instance.Dispose();
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                read += stream.Read(buffer, read, count - read);
            }
            return buffer;
        }

        /// <summary>
        /// The next request the agent played here gets: its length, then its JSON.
        /// </summary>
        internal static JObject ReadRequest(Stream requests)
        {
            return JObject.Parse(Encoding.UTF8.GetString(ReadExactly(requests, BitConverter.ToInt32(ReadExactly(requests, 4), 0))));
        }

        /// <summary>
        /// An answer of the agent played here, framed as the agent frames it.
        /// </summary>
        internal static void Reply(Stream replies, BaseLibCommunicationInfo<string> info)
        {
            byte[] answer = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(info));
            replies.Write(BitConverter.GetBytes(answer.Length));
            replies.Write(answer);
        }

        [Fact]
        public void AMessageTravelsAsItsEventAndTextAndTheAgentsAnswersComeBack()
        {
            using var requests = new NamedPipeServerStream(BackupProxySendingHelper.PIPE_BACKUP_WRITE_NAME, PipeDirection.In);
            using var replies = new NamedPipeServerStream(BackupProxySendingHelper.PIPE_BACKUP_READ_NAME, PipeDirection.Out);
            Task accepted = Task.WhenAll(requests.WaitForConnectionAsync(), replies.WaitForConnectionAsync());

            BackupProxySendingHelper.Instance.SendObjectMsg((int)EventType.EventType_BackupProxy_DiskBackup, new DiskBackUpPipeMsgSendInfo { Backup_guid = "task", Backup_file_path = "D:\\b.img" });
            Assert.True(accepted.Wait(5000));
            JObject request = ReadRequest(requests);
            Assert.Equal((int)EventType.EventType_BackupProxy_DiskBackup, (int)request["Request_cmd"]);
            Assert.Equal("D:\\b.img", (string)JObject.Parse((string)request["Data"])["Backup_file_path"]);

            Reply(replies, new BaseLibCommunicationInfo<string>
            {
                Request_cmd = (int)EventType.EventType_BackupProxy_DiskBackup,
                Status = StatusType.Excuting,
                Data = "{\"Backup_size\":42}"
            });
            Assert.True(received.TryTake(out BaseLibCommunicationInfo<string> info, 5000));
            Assert.Equal(StatusType.Excuting, info.Status);
            Assert.Equal(42, JsonConvert.DeserializeObject<DiskBackUpPipeProgressReceiveInfo>(info.Data).Backup_size);
        }

        [Fact]
        public void WithoutAnAgentTheMessageComesBackFailed()
        {
            BackupProxySendingHelper.Instance.SendStringMsg((int)EventType.EventType_BackupProxy_StopBackup, "task");

            Assert.True(received.TryTake(out BaseLibCommunicationInfo<string> info, 10000));
            Assert.Equal((int)EventType.EventType_BackupProxy_StopBackup, info.Request_cmd);
            Assert.Equal((StatusType.Fault, ErrorCode.SrvCrash), (info.Status, info.Error_code));
        }

        [Fact]
        public void WithoutAnAgentRunningNoneIsReportedPresent()
        {
            Assert.False(BackupProxySendingHelper.Instance.CheckExistProcess());
        }
    }
}
