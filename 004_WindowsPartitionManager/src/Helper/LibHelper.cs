using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The partition clone's line to the partition helper: NamedPipeClient runs the clone,
    /// NamedPipeClientQuery reports how far it is.
    /// </summary>
    public static class LibHelper
    {
        public static CloneLibClient LogInfoLib { get; } = new CloneLibClient();
    }

    public class CloneLibClient
    {
        /// <summary>
        /// The text of the last message when the clone succeeded.
        /// </summary>
        public const string Succeeded = "Operation_Succeeded";

        private long cloneBytes;

        /// <summary>
        /// The result of the last clone the helper finished.
        /// </summary>
        public ErrorCode LastErrorCode { get; private set; }

        /// <summary>
        /// Waits a second, then hands over the clone's progress as JSON (a CloneProgressInfo).
        /// </summary>
        public void ReadTask(Action<BaseLibCommunicationInfo<string>> handler)
        {
            Thread.Sleep(1000);
            handler(ReadProgress());
        }

        /// <summary>
        /// Starts the clone the request describes and hands over its progress each second; the
        /// last message is Succeeded, or empty when the clone failed.
        /// </summary>
        public void ReadTask(Action<BaseLibCommunicationInfo<string>> handler, BaseLibCommunicationSendInfo<ClonePipeMsgInfo> request)
        {
            PartitionCloneMsg clone = request.Data.ProcessEntity.StartInfo;
            PartitionInfo source = DataBaseHelper.GetInfo<PartitionInfo>(p => p.Uuid == clone.Source_partition_id);
            cloneBytes = source == null ? (long)clone.Target_part_length : (long)(source.Total_size - source.Free_size);
            if (request.IsLog)
            {
                Log.LogInstance.Info("Partition clone {0}: {1}", request.StringParam, JsonConvert.SerializeObject(clone));
            }
            Task<PipeReturnResult<bool>> running = PartitionManageAPI.RunLong(() => NamedPipeClient.Instance.StartClonePartition(clone), request.TimeOut);
            while (!running.Wait(1000))
            {
                handler(ReadProgress());
            }
            LastErrorCode = running.Result.Error_code;
            bool succeeded = LastErrorCode == ErrorCode.None && running.Result.Data;
            handler(new BaseLibCommunicationInfo<string> { Error_code = LastErrorCode, Data = succeeded ? Succeeded : string.Empty });
        }

        /// <summary>
        /// The helper's clone progress, with the part done worked out from the bytes the clone
        /// has to copy.
        /// </summary>
        public BaseLibCommunicationInfo<string> ReadProgress()
        {
            PipeReturnResult<CloneProgressInfo> result = NamedPipeClientQuery.Instance.GetCloneProgressInfo();
            CloneProgressInfo progress = result.Data ?? new CloneProgressInfo();
            progress.Progress = cloneBytes > 0 ? Math.Min(1, (double)progress.ClonedSize / cloneBytes) : 0;
            return new BaseLibCommunicationInfo<string> { Error_code = result.Error_code, Data = JsonConvert.SerializeObject(progress) };
        }
    }
}
