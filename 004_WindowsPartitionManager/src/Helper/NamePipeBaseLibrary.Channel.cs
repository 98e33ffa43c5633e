using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using TS.Common.Core.System;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The exchange with the base library: the request text goes into the shared memory and its
    /// length (4 bytes, big-endian) onto the write pipe; the reply comes back the same way, its
    /// length on the read pipe and its text in the shared memory.
    /// </summary>
    public partial class NamePipeBaseLibrary
    {
        private const long m_MemoryMappedViewStreamSize = 4 * 1024 * 1024;

        private string MemoryMappedFileName => $"{ProcessName}_MemoryMappedFile";

        /// <summary>
        /// Set once a reply has been read; true when it arrived in time.
        /// </summary>
        private TaskCompletionSource<bool> WaitReadCompleted = new TaskCompletionSource<bool>();

        /// <summary>
        /// The text of the last reply read.
        /// </summary>
        private string _lastReply;

        /// <summary>
        /// Sends the request and reads the reply with its data; null when no reply came.
        /// </summary>
        public void SendMsg<T>(string json, out BaseLibCommunicationInfo<T> result)
        {
            _lastReply = null;
            SendMsg(json, out BaseLibCommunicationReceiveInfo reply);
            result = reply?.Status == StatusType.Fault || _lastReply == null ? null : JsonConvert.DeserializeObject<BaseLibCommunicationInfo<T>>(_lastReply);
        }

        /// <summary>
        /// A failed start reports SendMsgFailed as both codes.
        /// </summary>
        private bool Start(string json, out ErrorCode errcode, out ExitCodeDefine exitCode)
        {
            WaitReadCompleted = new TaskCompletionSource<bool>();
            bool started = Start(json, true);
            errcode = started ? ErrorCode.None : ErrorCode.SendMsgFailed;
            exitCode = started ? ExitCodeDefine.Success : ExitCodeDefine.SendMsgFailed;
            return started;
        }

        /// <summary>
        /// Waits up to the given seconds for the reply; a reply that does not come in time throws TimeoutException.
        /// </summary>
        private string ReadResult(int seconds)
        {
            try
            {
                byte[] length = new byte[4];
                Task<int> read = ReadPipeClient.ReadAsync(length, 0, 4);
                if (!read.Wait(TimeSpan.FromSeconds(seconds)) || read.Result < 4)
                {
                    throw new TimeoutException($"No reply from {ProcessName} within {seconds} s.");
                }
                byte[] text = new byte[BitConverter.ToInt32(length.Reverse().ToArray(), 0)];
                m_memoryMappedViewStream.Seek(0L, SeekOrigin.Begin);
                m_memoryMappedViewStream.ReadExactly(text, 0, text.Length);
                Logger.WriteLine(Encoding.UTF8.GetString(text));
                WaitReadCompleted.TrySetResult(true);
                _lastReply = Encoding.UTF8.GetString(text);
                return _lastReply;
            }
            catch (Exception)
            {
                WaitReadCompleted.TrySetResult(false);
                throw;
            }
        }
    }
}
