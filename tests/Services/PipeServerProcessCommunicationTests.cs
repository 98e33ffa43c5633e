using System;
using System.IO.Pipes;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Services;
using Xunit;

namespace Tests.Services
{
    /// <summary>
    /// The pipe the Windows deployment process reports to, with a peer in the test standing in for
    /// that process.
    /// </summary>
    public class PipeServerProcessCommunicationTests
    {
        private static PipeServerProcessCommunication.PipeMessage Ask(StreamString peer, MsgType type, string text = null)
        {
            peer.SendData(JsonConvert.SerializeObject(new PipeServerProcessCommunication.PipeMessage { RequestMsgType = type, RespMsg = text }));
            return JsonConvert.DeserializeObject<PipeServerProcessCommunication.PipeMessage>(peer.ReadData());
        }

        [Fact]
        public void EachMessageIsHandedOnAndAnsweredUntilTheExchangeEnds()
        {
            PipeServerProcessCommunication server = new PipeServerProcessCommunication { ImageFile = @"D:\Win11.iso" };
            DiskPartManager.DefineInstallDisk(new DiskInfo { Index = 3, Name = "Target" });
            server.NotifyMessageReceived += e =>
            {
                // A progress report goes on; the heartbeat after it asks the deployment to stop.
                server.BackReplyCurrstatus(ref e, e.RequestMsgType == MsgType.MsgPipeRequestHeartBeatStatus ? 1 : 0);
                if (e.RequestMsgType == MsgType.MsgPipeRequestHeartBeatStatus)
                {
                    server.PipeExit();
                }
            };
            Task run;
            using (MD5 md5 = BaseHardInfo.Md5Get())
            {
                run = server.RunAsync(md5, CancellationToken.None);
            }
            Assert.StartsWith("WindowsInstallDeploy_", server.Id);

            using (NamedPipeClientStream pipe = new NamedPipeClientStream(".", server.Id, PipeDirection.InOut))
            {
                pipe.Connect(5000);
                StreamString peer = new StreamString(pipe);

                PipeServerProcessCommunication.PipeMessage progress = Ask(peer, MsgType.MsgWPEProgressInfo, "3");
                Assert.Equal((MsgType.MsgWPEProgressInfo, "3", 0), (progress.RequestMsgType, progress.RespMsg, progress.Status));

                Assert.Equal(@"D:\Win11.iso", Ask(peer, MsgType.MsgWPEStartRequestWimFile).RespMsg);
                PipeServerProcessCommunication.PipeMessage disk = Ask(peer, MsgType.MsgWPEStartRequestHardInfo);
                Assert.Equal((3, "Target"), (JsonConvert.DeserializeObject<DiskInfo>(disk.RespMsg).Index, JsonConvert.DeserializeObject<DiskInfo>(disk.RespMsg).Name));

                Assert.Equal(1, Ask(peer, MsgType.MsgPipeRequestHeartBeatStatus).Status);
            }
            Assert.True(run.Wait(5000));
        }

        [Fact]
        public void ACancelledWaitForTheDeploymentProcessEndsTheRunAndFreesThePipeForTheNext()
        {
            using (CancellationTokenSource cancel = new CancellationTokenSource())
            using (MD5 md5 = BaseHardInfo.Md5Get())
            {
                PipeServerProcessCommunication server = new PipeServerProcessCommunication();
                Task run = server.RunAsync(md5, cancel.Token);
                cancel.Cancel();
                Assert.ThrowsAny<OperationCanceledException>(() => run.GetAwaiter().GetResult());

                // Stop then Start: the next run gets the one pipe instance (a busy one fails with an IOException).
                Task next = new PipeServerProcessCommunication().RunAsync(md5, cancel.Token);
                Assert.ThrowsAny<OperationCanceledException>(() => next.GetAwaiter().GetResult());
            }
        }
    }
}
