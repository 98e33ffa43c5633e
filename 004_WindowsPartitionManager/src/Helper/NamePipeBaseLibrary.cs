/*
 * Sends a JSON request to a helper process over named pipes and shared memory, and turns its JSON
 * reply into a BaseLibCommunicationReceiveInfo. One instance, reached through Instance, holds the
 * memory-mapped file and its view, a cancellation source and two result-pipe handles. SendMsg
 * drives each exchange. It checks the base library, starts the request, reads the reply with
 * ReadResult(30) and parses it with ParseResult. Its finally block then calls Dispose, so the next
 * Start creates the shared memory and view again.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using TS.Common.Core.Extensions;
using TS.Common.Core.System;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.ViewModels;
using static COSHelpers.NamedPipeInterop;

namespace WindowsPartitionManager.Helper
{
    public partial class NamePipeBaseLibrary : NamedPipeBase
    {
        /// <summary>
        /// 进程名称
        /// </summary>
        public override string ProcessName
        {
            get
            {
                return "UEFIBaseLibrary64";
            }
        }


        /// <summary>
        /// 写入管道名称
        /// </summary>
        public override string WritePipeName
        {
            get
            {
                return "UEFIBaseLibraryWritePipe";
            }
        }


        /// <summary>
        /// 读取管道名称
        /// </summary>
        public override string ReadPipeName
        {
            get
            {
                return "UEFIBaseLibraryReadPipe";
            }
        }

        /// <summary>
        /// 参数
        /// </summary>
        public override string Arguments
        {
            get
            {
                // Each name is quoted and followed by a space, giving "\"UEFIBaseLibrary64\"
                // \"UEFIBaseLibraryReadPipe\" \"UEFIBaseLibraryWritePipe\" " on the helper's
                // command line.
                return $"\"{this.ProcessName}\" \"{ReadPipeName}\" \"{WritePipeName}\" ";
            }
        }

        /// <summary>
        /// Created on the first Start and set back to null by Dispose, so it lives for one request
        /// at a time.
        /// </summary>
        private MemoryMappedFile m_memoryMappedFile;

        private MemoryMappedViewStream m_memoryMappedViewStream;

        /// <summary>
        /// Replaced on each successful Start and cancelled and cleared by Dispose.
        /// </summary>
        private CancellationTokenSource m_cancellationTokenSource;

        /// <summary>
        /// One lock guards both result-pipe handles below whenever they are released.
        /// </summary>
        readonly Object m_ResultSyncObj = new Object();
        private volatile IntPtr m_OutRead_ResultPipe_NotInheritPipe = IntPtr.Zero;
        private volatile IntPtr m_InWrite_ResultPipe_InheritPipe = IntPtr.Zero;

        private static readonly Object s_SingleInstanceObj = new Object();
        /// <summary>
        /// Set once by Instance; the constructor is private, so every member that reads Instance
        /// touches this same object.
        /// </summary>
        private static NamePipeBaseLibrary s_SingleInstance;

        public static NamePipeBaseLibrary Instance
        {
            get
            {
                // Double-checked locking: the outer test skips the lock once the instance exists,
                // and the inner test stops two threads that both passed the outer test from
                // creating two instances.
                if (s_SingleInstance == null)
                {
                    lock (s_SingleInstanceObj)
                    {
                        if (s_SingleInstance == null)
                            s_SingleInstance = new NamePipeBaseLibrary();
                    }
                }
                return s_SingleInstance;
            }
        }

        private NamePipeBaseLibrary()
        {

        }

        /// <summary>
        /// 发生消息并获取结果集
        /// </summary>
        /// <param name="json"></param>
        /// <param name="result"></param>
        public void SendMsg(string json, out BaseLibCommunicationReceiveInfo result)
        {
            // Each path below sets result, so the caller receives a value even when an exception
            // is caught.
            result = null;

            try
            {
                // No pipe or shared memory is touched when the check fails; the caller gets
                // CheckBaseLibraryFailed in both the exit code and the error code.
                if (!CheckServices.CheckBaseLibrary())
                {
                    result = new BaseLibCommunicationReceiveInfo
                    {
                        Status = StatusType.Fault,
                        ExitCode = ExitCodeDefine.CheckBaseLibraryFailed,
                        Error_code = ErrorCode.CheckBaseLibraryFailed,
                    };
                    return;
                }

                // On failure, the exit code and error code reported by Start are copied into the
                // returned fault.
                if (!this.Start(json, out var start_errcode, out var start_exitCode))
                {
                    result = new BaseLibCommunicationReceiveInfo
                    {
                        Status = StatusType.Fault,
                        ExitCode = start_exitCode,
                        Error_code = start_errcode
                    };

                    return;
                }

                // The reply string from ReadResult(30) goes straight to ParseResult with recovery
                // on.
                result = this.ParseResult(NamePipeBaseLibrary.Instance.ReadResult(30));
            }
            catch (Exception ex)
            {
                result = new BaseLibCommunicationReceiveInfo
                {
                    Status = StatusType.Fault,
                    ExitCode = ExitCodeDefine.SendMsgFailed,
                    Error_code = ErrorCode.SendMsgFailed,
                    ExceptionMessage = ex.Message
                };
            }
            finally
            {
                // Runs on every path, including the early returns, so shared memory, the
                // cancellation source and pipe handles are released after each message.
                NamePipeBaseLibrary.Instance.Dispose();
            }
        }

        private BaseLibCommunicationReceiveInfo ParseResult(string json, bool recovery = true)
        {
            // A reply that is not valid JSON for this type throws here; inside SendMsg that
            // becomes a SendMsgFailed fault.
            var receiveInfo = JsonConvert.DeserializeObject<BaseLibCommunicationReceiveInfo>(json);
            // The raw reply is kept beside the parsed fields.
            receiveInfo.ReceiveMessage = json;

            // Only an Undefine exit code can trigger recovery. Success and every other code are
            // returned unchanged.
            if (receiveInfo.ExitCode != ExitCodeDefine.Success)
            {
                if (receiveInfo.ExitCode != ExitCodeDefine.Undefine)
                {
                    return receiveInfo;
                }

                if (recovery)
                    UEFICheckOSStatus.Recovery_CoreExceptionHandle();
            }

            return receiveInfo;
        }

        /// <summary>
        /// 启动
        /// </summary>
        /// <returns></returns>
        [HandleProcessCorruptedStateExceptions]
        [SecuritySafeCritical]
        public bool Start<T>(BaseLibCommunicationSendInfo<T> sendInfo, bool w_log = true)
        {
            // Forwards the Json text of the send info to the private Start.
            return Start(sendInfo.Json, w_log);
        }

        /// <summary>
        /// Puts the request text into the shared memory and its length on the write pipe.
        /// </summary>
        private bool Start(string str, bool w_log)
        {
            bool flag;
            try
            {
                Logger.WriteLine(str, w_log: w_log);
                // A null, empty or blank request returns false without creating shared memory or
                // connecting the pipes.
                if (str.IsNotBlank())
                {
                    // Created lazily, so repeated calls before Dispose reuse the same mapping and
                    // view.
                    if (this.m_memoryMappedFile == null)
                    {
                        this.m_memoryMappedFile = MemoryMappedFile.CreateNew(this.MemoryMappedFileName, m_MemoryMappedViewStreamSize, MemoryMappedFileAccess.ReadWrite);
                    }
                    if (this.m_memoryMappedViewStream == null)
                    {
                        this.m_memoryMappedViewStream = this.m_memoryMappedFile.CreateViewStream(0L, m_MemoryMappedViewStreamSize, MemoryMappedFileAccess.ReadWrite);
                    }
                    // Each pipe waits up to 30000 ms to connect; a timeout throws into the catch
                    // below and Start returns false.
                    if (!this.ReadPipeClient.IsConnected)
                    {
                        this.ReadPipeClient.Connect(30000);
                    }
                    if (!this.WritePipeClient.IsConnected)
                    {
                        this.WritePipeClient.Connect(30000);
                    }
                    byte[] bytes = System.Text.Encoding.UTF8.GetBytes(str);
                    // The text always starts at offset 0. A shorter request leaves bytes of an
                    // earlier, longer one after it, so the length sent on the pipe tells the
                    // reader where this request ends.
                    this.m_memoryMappedViewStream.Seek(0L, SeekOrigin.Begin);
                    // A request longer than the view's capacity throws here, and Start returns
                    // false.
                    this.m_memoryMappedViewStream.Write(bytes, 0, bytes.Length);
                    // BitConverter returns the machine's byte order, and the reversal sends the
                    // most significant byte first. On a little-endian machine, 300 bytes gives 2C
                    // 01 00 00, sent as 00 00 01 2C.
                    this.WritePipeClient.Write(BitConverter.GetBytes(bytes.Length).Reverse<byte>().ToArray<byte>(), 0, 4);
                    // Blocks until the other end has read the four length bytes, so the request is
                    // fully in place before Start goes on.
                    this.WritePipeClient.WaitForPipeDrain();
                    // A new source for each request; Dispose cancels and disposes it.
                    NamePipeBaseLibrary.Instance.m_cancellationTokenSource = new CancellationTokenSource();
                    new Task(delegate ()
                    {
                        this.PipeWrite();
                    }, NamePipeBaseLibrary.Instance.m_cancellationTokenSource.Token).RunSynchronously();
                    flag = true;
                }
                else
                {
                    flag = false;
                }
            }
            catch (Exception exception)
            {
                // Any failure while writing is logged and reported only as false; the caller's
                // codes come from elsewhere.
                Logger.WriteLine(exception);
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// 等待完成
        /// </summary>
        public bool WaitCompleted()
        {
            // Blocks the calling thread until the base class completes WaitReadCompleted, then
            // returns its value.
            return this.WaitReadCompleted.Task.Result;
        }

        /// <summary>
        /// PipeWrite
        /// </summary>
        private void PipeWrite()
        {
        }

        /// <summary>
        /// Dispose
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecuritySafeCritical]
        public override void Dispose()
        {
            // Cancelled before it is disposed, and set to null so a second Dispose skips it.
            if (NamePipeBaseLibrary.Instance.m_cancellationTokenSource != null)
            {
                NamePipeBaseLibrary.Instance.m_cancellationTokenSource.Cancel();
                NamePipeBaseLibrary.Instance.m_cancellationTokenSource.Dispose();
                NamePipeBaseLibrary.Instance.m_cancellationTokenSource = null;
            }
            // The view is released before the file it was created from.
            if (NamePipeBaseLibrary.Instance.m_memoryMappedViewStream != null)
            {
                NamePipeBaseLibrary.Instance.m_memoryMappedViewStream.Dispose();
                NamePipeBaseLibrary.Instance.m_memoryMappedViewStream = null;
            }
            if (this.m_memoryMappedFile != null)
            {
                this.m_memoryMappedFile.Dispose();
                this.m_memoryMappedFile = null;
            }

            // Result pipes are released before base.Dispose runs.
            this.ReleaseResultPipe();

            base.Dispose();
        }

        /// <summary>
        /// 释放
        /// </summary>
        private void ReleaseResultPipe()
        {
            // The handles are passed by reference under the shared lock, so the helper can update
            // the stored field as well as the handle it releases.
            ReleaseNamePipeResources(m_ResultSyncObj, ref m_OutRead_ResultPipe_NotInheritPipe);
            ReleaseNamePipeResources(m_ResultSyncObj, ref m_InWrite_ResultPipe_InheritPipe);
        }

    }
}
