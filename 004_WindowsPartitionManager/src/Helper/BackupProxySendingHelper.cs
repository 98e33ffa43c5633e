using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The link to the backup agent: a message is sent on one pipe as its event number and text,
    /// and every message the agent sends back on the other pipe is handed to Received.
    /// </summary>
    public class BackupProxySendingHelper : NamedPipeBase
    {
        public const string PIPE_BACKUP_WRITE_NAME = "WindowsPartitionManager_backup_proxy";

        public const string PIPE_BACKUP_READ_NAME = "WindowsPartitionManager_rdbackup_proxy";

        public override string ProcessName { get => "BackupProxy"; }

        public override string WritePipeName { get => PIPE_BACKUP_WRITE_NAME; }

        public override string ReadPipeName { get => PIPE_BACKUP_READ_NAME; }

        public static BackupProxySendingHelper Instance { get; } = new BackupProxySendingHelper();

        /// <summary>
        /// A message of the agent: Request_cmd is its event number, Status whether the work goes on,
        /// ended or failed, Data its text. Raised on the reading thread.
        /// </summary>
        public event Action<BaseLibCommunicationInfo<string>> Received;

        public void SendStringMsg(int eventType, string msg)
        {
            Send(eventType, msg);
        }

        /// <summary>
        /// The object travels as its JSON text.
        /// </summary>
        public void SendObjectMsg(int eventType, object msg)
        {
            Send(eventType, JsonConvert.SerializeObject(msg));
        }

        /// <summary>
        /// Connects on the first message and starts reading the agent's messages. When the agent
        /// can't be reached, or the link breaks, Received gets a failed message for that event.
        /// </summary>
        private void Send(int eventType, string data)
        {
            try
            {
                lock (_synLock)
                {
                    if (!WritePipeClient.IsConnected)
                    {
                        WritePipeClient.Connect(5000);
                        ReadPipeClient.Connect(5000);
                        Task.Run(ReadMessages);
                    }
                    new StreamString(WritePipeClient).SendData(JsonConvert.SerializeObject(new BaseLibCommunicationSendInfo<string>
                    {
                        Request_cmd = eventType,
                        Has_data = data != null,
                        Data_size = data == null ? 0 : System.Text.Encoding.UTF8.GetByteCount(data),
                        Data = data
                    }));
                }
            }
            catch (Exception e)
            {
                Common.LogManager.CommonLogger.Error(e, "BackupProxy " + (EventType)eventType);
                Dispose();
                Received?.Invoke(new BaseLibCommunicationInfo<string> { Request_cmd = eventType, Status = StatusType.Fault, Error_code = ErrorCode.SrvCrash });
            }
        }

        private void ReadMessages()
        {
            var reader = new StreamString(ReadPipeClient);
            try
            {
                while (true)
                {
                    Received?.Invoke(JsonConvert.DeserializeObject<BaseLibCommunicationInfo<string>>(reader.ReadData()));
                }
            }
            catch (Exception e)
            {
                // The agent closed the link; the next message connects again.
                Common.LogManager.CommonLogger.Info("BackupProxy link closed: " + e.Message);
            }
        }
    }
}
