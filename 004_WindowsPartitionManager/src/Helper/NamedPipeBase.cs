using System;
using System.Diagnostics;
using System.IO.Pipes;
using System.Linq;
using System.Threading.Tasks;
using NLog;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Client side of a two-pipe link to a helper process: one pipe writes requests, the other
    /// reads replies. Calls share _synLock for serialisation.
    /// </summary>
    public abstract class NamedPipeBase : IDisposable
    {
        public virtual string ProcessName { get; private set; }
        public virtual string WritePipeName { get; private set; }
        public virtual string ReadPipeName { get; private set; }
        public virtual string Arguments { get; private set; }
        /// <summary>
        /// 1024 * 1024 * 60 = 62,914,560 bytes (60 MiB), allocated once on each successful
        /// StartProcess.
        /// </summary>
        public virtual uint ReveiveBufferSize => 1024 * 1024 * 60;
        public string ExePath => SubProcessName();
        /// <summary>
        /// In milliseconds; 600 * 1000 is ten minutes per reply.
        /// </summary>
        public int TimeOut { get; set; } = 600 * 1000;

        /// <summary>
        /// The helper's executable, beside the program's own.
        /// </summary>
        private string SubProcessName()
        {
            string fileName = ProcessName.EndsWith(".exe", StringComparison.OrdinalIgnoreCase) ? ProcessName : ProcessName + ".exe";
            return System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
        }

        protected Process _process;
        protected NamedPipeClientStream _writePipe;
        protected NamedPipeClientStream _readPipe;

        /// <summary>
        /// The pipes for clients that connect on their own: made when first asked for, not yet
        /// connected.
        /// </summary>
        protected NamedPipeClientStream WritePipeClient => _writePipe ??= new NamedPipeClientStream(".", WritePipeName, PipeDirection.Out, PipeOptions.None);

        protected NamedPipeClientStream ReadPipeClient => _readPipe ??= new NamedPipeClientStream(".", ReadPipeName, PipeDirection.In, PipeOptions.None);

        private byte[] _buffer;

        protected readonly object _synLock = new object();

        /// <summary>
        /// The last read started on the current pipes; the next read starts once it has ended.
        /// </summary>
        private Task _reading = Task.CompletedTask;

        protected virtual void InitPipe()
        {

        }

        /// <summary>
        /// Never throws: timeouts, unparsable replies and exceptions all come back as an error code
        /// in result.
        /// </summary>
        protected virtual void SendMsg<T>(string json, out PipeReturnResult<T> result)
        {
            try
            {
                var writer = new StreamString(_writePipe);
                var reader = new StreamString(_readPipe);
                writer.SendData(json);
                string json1 = string.Empty;
                // The read runs on a separate task so the wait below can give up. After a timeout
                // that task keeps reading, and the next call's read starts only once it has ended,
                // so the late reply is taken by it and dropped.
                Task th = _reading = _reading.ContinueWith(_ => { json1 = reader.ReadData(); });
                if (!th.Wait(TimeOut))
                {
                    CheckProcess();
                    result = new PipeReturnResult<T> { Error_code = ErrorCode.SrvTimeOut };
                }
                else
                {
                    // A null parse result means the reply was not a valid PipeReturnResult.
                    result = Global.JsonHelper.FromJson<PipeReturnResult<T>>(json1);
                    if (result == null)
                    {
                        result = new PipeReturnResult<T> { Error_code = ErrorCode.RetFormaterror };
                    }
                }
            }
            catch (Exception ex)
            {
                result = new PipeReturnResult<T>() { Error_code = ErrorCode.SrvCrash, Data = default(T) };
                LogManager.GetLogger("Service").Fatal(ex, "_writePipe?.IsConnected:{0} _readPipe?.IsConnected:{1}", _writePipe?.IsConnected, _readPipe?.IsConnected);
            }
        }

        protected PipeReturnResult<T> SendMsg<T>(string json)
        {
            PipeReturnResult<T> ret;
            SendMsg(json, out ret);
            return ret;
        }

        public bool CheckExistProcess()
        {
            // True when the helper is found and connected, or when CheckProcess still reports a
            // usable link.
            return !(!StartProcess() && !CheckProcess());
        }

        protected bool StartProcess()
        {
            // Returns false without touching existing pipes when no process with that name runs.
            Process[] processes = Process.GetProcessesByName(ProcessName);
            if (processes.Length <= 0)
                return false;
            // Skips this process in case it shares the helper's name; _process can end up null.
            _process = processes.FirstOrDefault(p => p.Id != Process.GetCurrentProcess().Id);
            _writePipe = new NamedPipeClientStream(".", WritePipeName, PipeDirection.Out, PipeOptions.None);
            _readPipe = new NamedPipeClientStream(".", ReadPipeName, PipeDirection.In, PipeOptions.None);
            _reading = Task.CompletedTask;
            // Each Connect waits up to 5000 ms and throws if the pipe is not available in time.
            _writePipe.Connect(5000);
            _readPipe.Connect(5000);
            _writePipe.ReadMode = PipeTransmissionMode.Message;

            _buffer = new byte[ReveiveBufferSize];
            return true;
        }

        protected bool CheckProcess()
        {
            // A missing process handle counts as reusable only while both pipes are connected.
            bool reuseOld = (_process == null || !_process.HasExited) && _writePipe?.IsConnected == true && _readPipe?.IsConnected == true;
            LogManager.GetLogger("Service").Fatal("CheckProcess ReuseOld:{0}", reuseOld);
            return reuseOld;
        }



        public virtual void Dispose()
        {
            // Kills the helper only if it is still running, then closes and drops both pipes.
            if (_process?.HasExited == false)
            {
                _process.Kill();
            }
            _process = null;
            _writePipe?.SafePipeClose();
            _writePipe?.SafeDispose();
            _writePipe = null;
            _readPipe?.SafePipeClose();
            _readPipe?.SafeDispose();
            _readPipe = null;
        }
    }
}
