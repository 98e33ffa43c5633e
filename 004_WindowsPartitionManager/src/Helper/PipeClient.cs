using System;
using System.IO;
using System.IO.Pipes;
using Newtonsoft.Json;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The link to a repair service over the pipe named after the service's module: the request
    /// goes as one JSON text, and the service answers with texts that report the progress until it
    /// reports the end (Finish) or a failure (Fault).
    /// </summary>
    public class PipeClient : IDisposable
    {
        private readonly NamedPipeClientStream _pipe;

        public PipeClient(string pipeName)
        {
            _pipe = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut);
        }

        /// <summary>
        /// Returns when the service has ended; the progress, and the progress this side adds
        /// through PipeCallback, go to progressCallback, a failure to failedCallback.
        /// </summary>
        public void Start<T>(BaseLibCommunicationSendInfo<T> request, Action<BaseLibCommunicationInfo<string>> progressCallback, Action<ErrorCode> failedCallback = null)
        {
            PipeCallback.RepairFileProgressCallback = progressCallback;
            try
            {
                _pipe.Connect(5000);
                StreamString stream = new StreamString(_pipe);
                stream.SendData(request.Json);
                while (true)
                {
                    BaseLibCommunicationInfo<string> reply = JsonConvert.DeserializeObject<BaseLibCommunicationInfo<string>>(stream.ReadData());
                    if (reply.Status == StatusType.Fault)
                    {
                        failedCallback?.Invoke(reply.Error_code);
                        return;
                    }
                    progressCallback(reply);
                    if (reply.Status == StatusType.Finish)
                    {
                        return;
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is TimeoutException)
            {
                LoggerHelper.Log.Error(e, "PipeClient");
                failedCallback?.Invoke(ErrorCode.SrvCrash);
            }
        }

        public void Dispose()
        {
            _pipe.Dispose();
        }
    }
}
