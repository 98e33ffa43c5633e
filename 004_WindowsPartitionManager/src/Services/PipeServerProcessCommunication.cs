using System;
using System.IO;
using System.IO.Pipes;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Services
{
    /// <summary>
    /// The pipe server the Windows deployment process reports to while it installs: each message it
    /// sends goes to NotifyMessageReceived, whose handler answers it with a status. The deployment
    /// process is a host; it connects to the pipe named Id.
    /// </summary>
    public class PipeServerProcessCommunication
    {
        private NamedPipeServerStream pipe;

        private volatile bool exit;

        public event Action<PipeMessage> NotifyMessageReceived;

        /// <summary>
        /// The pipe's name, from the MD5 of this computer's name, which the deployment process
        /// works out the same way.
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// The Windows image chosen for the install, as the deployment process asks for it.
        /// </summary>
        public string ImageFile { get; set; }

        /// <summary>
        /// Waits for the deployment process and handles its messages until it leaves or PipeExit
        /// ends the exchange.
        /// </summary>
        public async Task RunAsync(HashAlgorithm md5, CancellationToken token)
        {
            Id = "WindowsInstallDeploy_" + Convert.ToHexString(md5.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName)));
            using (pipe = new NamedPipeServerStream(Id, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous))
            {
                await pipe.WaitForConnectionAsync(token);
                StreamString reader = new StreamString(pipe);
                try
                {
                    while (!exit && pipe.IsConnected)
                    {
                        string text = await Task.Run(() => reader.ReadData());
                        NotifyMessageReceived?.Invoke(JsonConvert.DeserializeObject<PipeMessage>(text));
                    }
                }
                catch (Exception ex) when (exit && (ex is IOException || ex is ObjectDisposedException || ex is InvalidOperationException))
                {
                }
            }
        }

        /// <summary>
        /// Answers the message with a status (0 goes on, 1 asks the deployment process to stop); a
        /// request for the disk information gets the disk chosen for the install, a request for the
        /// image gets the image chosen for it.
        /// </summary>
        public void BackReplyCurrstatus(ref PipeMessage e, int status)
        {
            e.Status = status;
            if (e.RequestMsgType == MsgType.MsgWPEStartRequestHardInfo)
            {
                e.RespMsg = JsonConvert.SerializeObject(DiskPartManager.InstallDisk);
            }
            else if (e.RequestMsgType == MsgType.MsgWPEStartRequestWimFile)
            {
                e.RespMsg = ImageFile;
            }
            new StreamString(pipe).SendData(JsonConvert.SerializeObject(e));
        }

        /// <summary>
        /// Ends the exchange: the pipe closes and RunAsync returns.
        /// </summary>
        public void PipeExit()
        {
            exit = true;
            pipe?.Dispose();
        }

        /// <summary>
        /// A message of the deployment process and the answer to it.
        /// </summary>
        public class PipeMessage
        {
            public MsgType RequestMsgType { get; set; }

            public string RespMsg { get; set; }

            public int Status { get; set; }
        }
    }
}
