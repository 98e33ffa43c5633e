/*
 * Sends commands that take no arguments to another process over named pipes and hands back its
 * typed replies, all through one shared instance. Query<T> builds a PipeMsg with an empty string
 * payload, and the generic SendMsg turns it into JSON. The overriding SendMsg then locks around
 * the base class's exchange. The pipe names, process name and launch arguments the base works with
 * come from the four overrides. Stop commands run on the thread pool and return tasks, while
 * progress queries block the caller. The classes below are the shapes the replies carry.
 */
using System.IO.Pipes;
using Newtonsoft.Json;
using System.Threading.Tasks;
using WindowsPartitionManager.Models;
using System.Runtime.CompilerServices;


namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// 客户端查询协议
    /// </summary>
    public class NamedPipeClientQuery : NamedPipeBase
    {
        /// <summary>
        /// Guards only the creation of the shared instance, not the pipe traffic.
        /// </summary>
        private static readonly object _syncRoot = new object();
        private static NamedPipeClientQuery _instance;
        public override string ProcessName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => Resource.PartitionMgrAdmin;
        }

        public override string WritePipeName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => AppConstants.PIPE_PARTITION_WRITE_NAME;
        }

        public override string ReadPipeName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => AppConstants.PIPE_PARTITION_READ_NAME;
        }

        public override string Arguments
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => AppConstants.PARTITION_ELEVATED_ARGUMENTS;
        }

        /// <summary>
        /// Double-checked creation: the check outside the lock skips locking once the instance
        /// exists, and the ??= inside the lock makes two threads that both saw null create only one
        /// instance.
        /// </summary>
        public static NamedPipeClientQuery Instance
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (_instance == null)
                {
                    lock (_syncRoot)
                    {
                        _instance ??= new NamedPipeClientQuery();
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Private, so Instance is the only way to get a client.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private NamedPipeClientQuery()
        {
        }

        /// <summary>
        /// P is the payload type and T the type the reply's data is read as. The whole message,
        /// command and payload together, becomes one JSON string before the locked send.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SendMsg<P, T>(PipeMsg<P> msg, out PipeReturnResult<T> result)
        {
            SendMsg(JsonConvert.SerializeObject(msg), out result);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void SendMsg<T>(string json, out PipeReturnResult<T> result)
        {
            // Progress polls come from timers on several threads; one request and its reply at a time.
            lock (_synLock)
            {
                // The base class does the pipe exchange and fills result.
                base.SendMsg(json, out result);
            }
        }

        /// <summary>
        /// Runs the blocking query on the thread pool so a caller can await it. The task's value is
        /// only the reply's Data, so anything else in the result is dropped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public System.Threading.Tasks.Task<bool> StopMigrated()
        {
            return Task.Run(() => Query<bool>(PipeMsgCmd.StopMigrate).Data);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public System.Threading.Tasks.Task<bool> StopClone()
        {
            return Task.Run(() => Query<bool>(PipeMsgCmd.StopClone).Data);
        }

        /// <summary>
        /// Blocks the calling thread until the reply arrives and returns just its Data.
        /// GetCloneProgressInfo and the queries after it hand back the whole result for the caller
        /// to check.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TaskProgressInfo GetProgressInfo()
        {
            return Query<TaskProgressInfo>(PipeMsgCmd.MigrateInfo).Data;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PipeReturnResult<CloneProgressInfo> GetCloneProgressInfo()
        {
            return Query<CloneProgressInfo>(PipeMsgCmd.CloneInfo);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PipeReturnResult<bool> StopScan()
        {
            return Query<bool>(PipeMsgCmd.StopScanPartFile);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PipeReturnResult<double> GetMovedSize()
        {
            // A double, unlike the long byte counts in TaskProgressInfo.
            return Query<double>(PipeMsgCmd.GetMovedSize);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PipeReturnResult<TaskStep> GetConvertStatus()
        {
            return Query<TaskStep>(PipeMsgCmd.GetConvertStatus);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public System.Threading.Tasks.Task<bool> StopDataParse()
        {
            // Same pattern as StopMigrated and StopClone: the stop request runs off the calling
            // thread and only Data comes back.
            return Task.Run(() => Query<bool>(PipeMsgCmd.StopDataParse).Data);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataParseProgressInfo GetDataParseProgressInfo()
        {
            return Query<DataParseProgressInfo>(PipeMsgCmd.GetDataParseProgress).Data;
        }

        /// <summary>
        /// A command without arguments: the payload is an empty string, as NamedPipeClient sends them.
        /// </summary>
        private PipeReturnResult<T> Query<T>(PipeMsgCmd cmd)
        {
            // The out result is whatever the locked SendMsg produced; Query adds no checks of its
            // own.
            SendMsg(new PipeMsg<string> { Cmd = cmd, Data = "" }, out PipeReturnResult<T> result);
            return result;
        }
    }

    /// <summary>
    /// Migration progress as three byte counts (done, remaining, total), the step of the migration
    /// and of the partition operation, and the Badclust_error text, returned by GetProgressInfo.
    /// </summary>
    public class TaskProgressInfo
    {
        public long Current_byte
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get; 
            [MethodImpl(MethodImplOptions.NoInlining)]
            set; 
        }
        public long Remainder_byte
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get; 
            [MethodImpl(MethodImplOptions.NoInlining)]
            set; 
        }
        public long Total_byte
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get; 
            [MethodImpl(MethodImplOptions.NoInlining)]
            set; 
        }
        public TaskStep Migration_step
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get; 
            [MethodImpl(MethodImplOptions.NoInlining)]
            set; 
        }

        public TaskStep Part_operate_step
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get; 
            [MethodImpl(MethodImplOptions.NoInlining)]
            set; 
        }

        public string Badclust_error
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get; 
            [MethodImpl(MethodImplOptions.NoInlining)]
            set; 
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TaskProgressInfo()
        {
        }
    }

    public class CloneProgressInfo
    {
        public long ClonedSize
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get; 
            [MethodImpl(MethodImplOptions.NoInlining)]
            set; 
        }
        public string Letter
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get; 
            [MethodImpl(MethodImplOptions.NoInlining)]
            set; 
        }
        public CloneStep VolumeshaodwsStatus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get; 
            [MethodImpl(MethodImplOptions.NoInlining)]
            set; 
        }

        /// <summary>
        /// The part of the clone done, from 0 to 1; the client works it out from ClonedSize.
        /// </summary>
        public double Progress { get; set; }

        /// <summary>
        /// The progress as the data-disk clone page reads it: the target disk's number (key and
        /// diskNo), the volume being copied (pFile, the letter from its 12th character), the
        /// percentage, the speed in bytes per second, the state, the result code, and the MB to
        /// copy and copied.
        /// </summary>
        public string key { get; set; }

        public string pFile { get; set; }

        public double iPercent { get; set; }

        public double speed { get; set; }

        public CloneState code { get; set; }

        public int uRetCode { get; set; }

        public int TotalProcessSize { get; set; }

        public int WholeCopySize { get; set; }

        public int diskNo { get; set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CloneProgressInfo()
        {
        }
    }

    /// <summary>
    /// Holds a single value, the bytes written so far as a double, returned by
    /// GetDataParseProgressInfo.
    /// </summary>
    public class DataParseProgressInfo
    {
        public double Writed_bytes
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get; 
            [MethodImpl(MethodImplOptions.NoInlining)]
            set; 
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataParseProgressInfo()
        {
        }
    }
}
