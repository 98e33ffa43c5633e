/*
 * Drives an external scan process: commands go out over a write pipe as a 4-byte integer code,
 * sometimes followed by a payload, and answers come back through native event handles and a
 * memory-mapped return file. Start picks the command, sends it with the payload, checks that both
 * events exist, then runs ReceiveProgress on a long-running task. ReceiveProgress waits for the
 * completion event and decodes a progress record from the shared view each time. It updates the
 * partition counters and reports through progressCallback until progress reaches 100. Pause, Stop
 * and Resume end or restart that loop through the shared CancellationTokenSource, and every caller
 * shares one instance reached through Instance.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.IO.Pipes;
using System.Linq;
using System.Runtime.CompilerServices;
using static System.Math;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using ProtoBuf.Meta;
using WindowsPartitionManager.Common;

namespace WindowsPartitionManager.Helper
{
    public partial class NamedPipeDiskScan : NamedPipeBase
    {
        /// <summary>
        /// Guards only the lazy creation in Instance; the per-instance disposeLock is separate.
        /// </summary>
        private static readonly object lockObj = new object();
        private static NamedPipeDiskScan namedPipeDiskScan;
        /// <summary>
        /// Starts true and is set back to true by Reconnect. While true, Start sends a full scan
        /// command chosen by data type; after the first send it sends the correction command
        /// instead.
        /// </summary>
        private bool isFirstScan = true;
        private int scanPartitionIndex = 0;
        private double scanPartitionCount = 0;
        /// <summary>
        /// Start and Reconnect set this to false. Progress reaching 100 or the result timeout sets
        /// it to true, and a true value makes ReceiveProgress finish on its next signal.
        /// </summary>
        private bool isCompleted;
        private double lastProgress = 0;
        private bool isSupportMP4SearchScan;
        /// <summary>
        /// Zero means the event does not exist; Start and Pause throw while either handle is zero.
        /// The handles are volatile because the progress task reads them from another thread.
        /// </summary>
        private volatile IntPtr scanCompleteEvent = IntPtr.Zero;
        private volatile IntPtr scanNoCompleteEvent = IntPtr.Zero;
        /// <summary>
        /// The mapping and its view are created on first use by DynamicStatus or ReceiveProgress.
        /// Dispose nulls them, so the next read creates them again.
        /// </summary>
        private MemoryMappedFile memoryMappedFile;
        private MemoryMappedViewStream memoryMapView;
        /// <summary>
        /// Start and Resume replace this before launching ReceiveProgress, which polls it. Pause
        /// and Stop cancel it.
        /// </summary>
        private CancellationTokenSource source;
        private readonly object disposeLock = new object();

        public override string ProcessName => "DiskScan.exe";
        public override string WritePipeName => "DiskScanPipe";
        public override string ReadPipeName => "DiskScanReadPipe";
        public override string Arguments => "-vfs";
        /// <summary>
        /// 1024 * 1024 is 1,048,576 bytes.
        /// </summary>
        public override uint ReveiveBufferSize => 1024 * 1024;
        /// <summary>
        /// Start reads this through Instance, and when it is true every command it sends is the
        /// SmallMemory variant.
        /// </summary>
        public bool EnableSmallMemory { get; set; }

        //中间进度返回已经扫描过的分区数量
        public int ScanPartitionIndex
        {
            get => scanPartitionIndex;
            set
            {
                scanPartitionIndex = value;
            }
        }

        //最后返回总共找到的分区数量
        public double ScanPartitionCount
        {
            get => scanPartitionCount;
            set
            {
                scanPartitionCount = value;
            }
        }

        public bool HasFastScan { get; set; } = true;
        public double LastProgress { get => lastProgress; set => lastProgress = value; }
        public bool IsSupportMP4SearchScan { get => isSupportMP4SearchScan; set => isSupportMP4SearchScan = value; }

        /// <summary>
        /// Every access takes the lock, and only the first access creates the object, so all
        /// threads get the same instance.
        /// </summary>
        public static NamedPipeDiskScan Instance
        {
            get
            {
                lock(lockObj)
                {
                    if (namedPipeDiskScan == null)
                        namedPipeDiskScan = new NamedPipeDiskScan();
                }
                return namedPipeDiskScan;
            }
        }

        /// <summary>
        /// Private, so Instance is the only way to obtain the object.
        /// </summary>
        private NamedPipeDiskScan()
        {

        }

        /// <summary>
        /// A failed start, corrupted-state exceptions from the native side included, is logged
        /// and then passed on to the caller, so no one waits on a scan that never started.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecuritySafeCritical]
        public void Start(byte[] data,ScanDataType dataType)
        {
            try
            {
                CheckReadPipeServer();
                //中间进度返回已经扫描过的分区数量
                ScanPartitionIndex = 0;

                //最后返回总共找到的分区数量
                ScanPartitionCount = 0;

                LogManager.CommonLogger.Info($"Start");

                //清空流
                ClearObject();

                // Example: with small memory on and SingleHarddiskDataAllSectorSearch, the command
                // is DoMortSingleHarddiskDataOnSmallMemory. Every single-disk type collapses to
                // that one small-memory command, and an unknown type falls back to the plain
                // single-disk commands.
                if (Instance.EnableSmallMemory)
                    LogManager.CommonLogger.Info($"EnableSmallMemory On");

                int uCmd;
                if (isFirstScan)
                {
                    if (dataType == ScanDataType.MultiPartitionsData)
                        uCmd = (int)(Instance.EnableSmallMemory ? PipeMsgCmd.DoMortMultiPartionsDataOnSmallMemory : PipeMsgCmd.DoMortMultiPartionsData);
                    else if (dataType == ScanDataType.SingleHarddiskData)
                        uCmd = (int)(Instance.EnableSmallMemory ? PipeMsgCmd.DoMortSingleHarddiskDataOnSmallMemory : PipeMsgCmd.DoMortSingleHarddiskData);
                    else if (dataType == ScanDataType.SingleHarddiskDataAllSectorSearch)
                        uCmd = (int)(Instance.EnableSmallMemory ? PipeMsgCmd.DoMortSingleHarddiskDataOnSmallMemory : PipeMsgCmd.DoMortSingleHarddiskDataAllSectorSearch);
                    else if (dataType == ScanDataType.SingleHarddiskDataSearchOnSuspensionPartition)
                        uCmd = (int)(Instance.EnableSmallMemory ? PipeMsgCmd.DoMortSingleHarddiskDataOnSmallMemory : PipeMsgCmd.DoMortSingleHarddiskDataSearchOnSuspensionPartition);
                    else
                        uCmd = (int)(Instance.EnableSmallMemory ? PipeMsgCmd.DoMortSingleHarddiskDataOnSmallMemory : PipeMsgCmd.DoMortSingleHarddiskData);
                }
                else
                {
                    // After the first scan only the correction command is sent, whatever dataType
                    // is, and HasFastScan is turned back on.
                    uCmd = (int)(Instance.EnableSmallMemory ? PipeMsgCmd.DoCorrectMessageOnSmallMemory : PipeMsgCmd.DoCorrectMessage);
                    HasFastScan = true;
                }

                // The command code travels as four bytes in the machine's byte order. The payload
                // follows on the same pipe with no length prefix.
                WritePipeClient.Write(BitConverter.GetBytes(uCmd), 0, 4);
                WritePipeClient.Write(data, 0, data.Length);
                // Reset before the progress task starts, so a true value left by an earlier scan
                // does not end the new loop on its first signal.
                isCompleted = false;
                isFirstScan = false;

                LogManager.CommonLogger.Info($"Start Write Waiting");

                WriteWait();

                LogManager.CommonLogger.Info($"Write Waiting Finished");

                // Taken under the same lock as Dispose, so the check does not interleave with
                // teardown.
                lock (disposeLock)
                {
                    if ( scanCompleteEvent == IntPtr.Zero || scanNoCompleteEvent == IntPtr.Zero)
                    {
                        LogManager.CommonLogger.Info($"Error:WaitOne Event Not Created ProcessName:{ProcessName} EventName:{scanCompleteEvent} {scanNoCompleteEvent}");
                        throw new InvalidOperationException($"WaitOne Event Not Created");
                    }
                }

                // A fresh source must exist before the task starts, because ReceiveProgress reads
                // source on its first loop pass.
                source = new CancellationTokenSource();
                Task.Factory.StartNew(ReceiveProgress,TaskCreationOptions.LongRunning);

            }
            catch (Exception e)
            {
                LogManager.CommonLogger.Info($"Start:{e.Message} {e.StackTrace}");
                throw;
            }
        }

        public bool WaitCompleted()
        {
            // Returns whatever ReadWait reports, without sending a command first.
            CheckReadPipeServer();
            return ReadWait();
        }

        public void Pause()
        {
            LogManager.CommonLogger.Info($"Pause");
            // Cancelling first makes ReceiveProgress leave its wait through the cancel handle. Its
            // finally block then sees the cancellation and does not call Pause a second time.
            source?.Cancel();
            CheckReadPipeServer();
            WritePipeClient.Write(BitConverter.GetBytes((Int32)PipeMsgCmd.DoPause), 0, 4);
            WriteWait();
            lock (disposeLock)
            {
                if (scanCompleteEvent == IntPtr.Zero || scanNoCompleteEvent == IntPtr.Zero)
                {
                    LogManager.CommonLogger.Info($"Error:WaitOne Event Not Created ProcessName:{ProcessName} EventName:{scanCompleteEvent} {scanNoCompleteEvent}");
                    throw new InvalidOperationException("Pause Event Not Created");
                }   
            }
                
            // Waits for the scan process to answer the pause after the pause command has been
            // written.
            ReadWait();

            GC.WaitForPendingFinalizers();
        }

        public void Resume()
        {
            LogManager.CommonLogger.Info($"Resume");
            CheckReadPipeServer();
            // The loop is started before DoResume is written, so the first progress signal after
            // resuming is already being waited on.
            source = new CancellationTokenSource();
            Task.Factory.StartNew(ReceiveProgress, TaskCreationOptions.LongRunning);
            WritePipeClient.Write(BitConverter.GetBytes((Int32)PipeMsgCmd.DoResume), 0, 4);
            WriteWait();
        }

        public void Stop()
        {
            LogManager.CommonLogger.Info($"Stop");
            // Unlike Pause, Stop writes the command and waits only on the write; it does not call
            // ReadWait for an answer.
            source?.Cancel();
            CheckReadPipeServer();
            WritePipeClient.Write(BitConverter.GetBytes((Int32)PipeMsgCmd.DoStop), 0, 4);
            WriteWait();
        }

        public int Reconnect()
        {
            // The pipes are closed before the new connection is made, and isFirstScan is set again
            // so the next Start sends a full scan command rather than a correction.
            CloseDownPipe();
            isCompleted = false;
            LogManager.CommonLogger.Info($"Reconnect");
            int ret = StartCommunicationWithServer(false, out _);
            isFirstScan = true;
            return ret;
        }

        [HandleProcessCorruptedStateExceptions]
        [SecuritySafeCritical]
        private void GetResult()
        {
            try
            {
                LogManager.CommonLogger.Info("1868");
                // Writes the result request, then races ReadWait against the timeout task below.
                WritePipeClient.Write(BitConverter.GetBytes((int)PipeMsgCmd.DoGetResult), 0, 4);
                WriteWait();

                // Fallback: if no result arrives in time, a ScanResult with code 500 is written
                // into the shared view and completion is signalled. The wait takes milliseconds, so
                // 5000 * 1000 is 5,000,000 ms, about 83 minutes; a result that arrives first ends it.
                var resultArrived = new CancellationTokenSource();
                Task.Run(() =>
                {
                    if (resultArrived.Token.WaitHandle.WaitOne(5000 * 1000))
                        return;
                    LogManager.CommonLogger.Info($"GetReturnStatus Timeout");
                    try
                    {
                        ScanResult result = new ScanResult();
                        result.Code = 500;
                        using (MemoryStream ms = new MemoryStream())
                        {
                            ProtoBuf.Serializer.Serialize(ms, result);
                            byte[] resultBytes = ms.ToArray();
                            memoryMapView.Position = 0;
                            memoryMapView.Write(resultBytes, 0, resultBytes.Length);
                            memoryMapView.Flush();
                        }

                        //完成一次扫描
                        isCompleted = true;
                        if (scanNoCompleteEvent != IntPtr.Zero)
                        {
                            NativeMethod.SetEvent(scanNoCompleteEvent);
                            ScanPartitionIndex = 0;
                            ScanPartitionCount = 0;
                            progressCallback(0);
                        }
                    }
                    catch (Exception e)
                    {
                        LogManager.CommonLogger.Info($"GetReturnStatus Timeout 出错了:{e.Message}");
                    }
                });

                // If ReadWait returns first, cancelling the token wakes the timeout task, which
                // then returns without writing anything.
                ReadWait();
                resultArrived.Cancel();

                LogManager.CommonLogger.Info("Get_Result returnByte " + memoryMapView.Length);
                memoryMapView.Position = 0;
                // The whole view is read, so the buffer is as long as the mapping, not as long as
                // the result.
                byte[] returnByte = new byte[memoryMapView.Length];
                memoryMapView.Read(returnByte, 0, returnByte.Length);

            }
            catch (Exception ex)
            {
                LogManager.CommonLogger.Info("exception occurred. " + ex.Message);
            }
        }


        /// <summary>
        /// Reads the shared view and decodes it as PipeRepairReturnResult of T. ret stays at its
        /// default when every byte is zero, for example in a new 64 MiB file that has nothing
        /// written to it yet.
        /// </summary>
        private void DynamicStatus<T>(string filePath,out PipeRepairReturnResult<T> ret)
        {
            ret = default(PipeRepairReturnResult<T>);

            // The mapping is created lazily and kept for later calls; this path asks for 64 MiB,
            // while ReceiveProgress asks for 64 KiB, or the file's size when that is larger.
            // Whichever runs first sets the size.
            if (memoryMappedFile == null)
                memoryMappedFile = MemoryMappedFile.CreateFromFile(Path.GetDirectoryName(filePath) + @"\DataReturnPipe.tst",
                        FileMode.OpenOrCreate, null, 64 * 1024 * 1024, MemoryMappedFileAccess.ReadWriteExecute);
            if (memoryMapView == null)
                memoryMapView = memoryMappedFile.CreateViewStream();

            LogManager.CommonLogger.Info("Return " + memoryMapView.Length);
            memoryMapView.Position = 0;
            byte[] returnByte = new byte[memoryMapView.Length];
            memoryMapView.Read(returnByte, 0, returnByte.Length);

            if (returnByte.Where(c => c == byte.MinValue).Count() == returnByte.Length)
            {
                LogManager.CommonLogger.Info("returnByte is null");
                return;
            }

            // A new model is built on each call, and T is registered with UseConstructor false, so
            // decoded T objects are made without running their constructors.
            RuntimeTypeModel model = RuntimeTypeModel.Create();
            var metaType = model.Add(typeof(T), true);

            metaType.UseConstructor = false;

            // The whole buffer is logged as hex, two characters per byte, before the same bytes
            // are decoded.
            LogManager.CommonLogger.Info("returnByte:" + string.Concat(Array.ConvertAll(returnByte, x => x.ToString("X2"))));
            using (MemoryStream ms = new MemoryStream(returnByte))
                ret = (PipeRepairReturnResult<T>)model.Deserialize(ms, null, typeof(PipeRepairReturnResult<T>));
            string jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(ret);
            LogManager.CommonLogger.Info("jsonString " + jsonString);
        }

        [HandleProcessCorruptedStateExceptions]
        [SecuritySafeCritical]
        public override void Dispose()
        {
            LogManager.CommonLogger.Info("NamedPipeDiskScan Dispose");
            // Runs under the same lock as the event checks in Start and Pause. The view is
            // released before its file, and base.Dispose runs last.
            lock (disposeLock)
            {
                memoryMapView?.Flush();
                memoryMapView?.SafeMemoryMappedViewHandle?.Dispose();
                memoryMapView?.Dispose();
                memoryMappedFile?.SafeMemoryMappedFileHandle?.Dispose();
                memoryMappedFile?.Dispose();
                memoryMapView = null;
                memoryMappedFile = null;
                base.Dispose();
            }
        }

        /// <summary>
        /// Runs on its own long-running task. It always ends with a finally that pauses the scan
        /// process unless Pause or Stop cancelled the loop.
        /// </summary>
        private void ReceiveProgress()
        {
            LogManager.CommonLogger.Info("ReceiveProgress");
            try
            {
                // Each loop pass waits for a signal from the scan process, then reads one progress
                // record from the start of the shared view. Pause and Stop end the wait by
                // cancelling; the cancel handle comes first and wins when both are set, so the
                // scan process's answer to them is left to Pause.
                while (!source.IsCancellationRequested)
                {
                    // A return of 0 is the first handle in the array, the cancel token; any other
                    // value goes on to read the view.
                    if (NativeMethod.WaitForMultipleObjects(2, new[] { source.Token.WaitHandle.SafeWaitHandle.DangerousGetHandle(), scanCompleteEvent }, false, NativeMethod.INFINITE) == 0)
                        break;
                    //中间进度返回已经扫描过的分区数量

                    if (memoryMappedFile == null)
                    {
                        // A mapping may not be smaller than its file, which a result read leaves at 64 MiB.
                        FileInfo returnFile = new FileInfo(Path.GetDirectoryName(RepairHelper.JunkFilesPath) + @"\DataReturnPipe.tst");
                        memoryMappedFile = MemoryMappedFile.CreateFromFile(returnFile.FullName,
                            FileMode.OpenOrCreate, null, Max(64 * 1024, returnFile.Exists ? returnFile.Length : 0), MemoryMappedFileAccess.ReadWriteExecute);
                    }
                    if (memoryMapView == null)
                        memoryMapView = memoryMappedFile.CreateViewStream();

                    LogManager.CommonLogger.Info("Return " + memoryMapView.Length);
                    memoryMapView.Position = 0;
                    byte[] returnByte = new byte[memoryMapView.Length];
                    memoryMapView.Read(returnByte, 0, returnByte.Length);
                    // The record is always read from offset 0 of the view, the same spot the
                    // timeout fallback in GetResult writes to.
                    ProgressRetrurnResult progress = (ProgressRetrurnResult)ProtoBuf.Serializer.Deserialize(typeof(ProgressRetrurnResult), new MemoryStream(returnByte));

                    ScanPartitionIndex = progress.ScannedPartitions;
                    // The total is never below the scanned count: 3 scanned with a total of 2
                    // gives 3.
                    ScanPartitionCount = Max(progress.ScannedPartitions,progress.TotalScannedPartitions);
                    progressCallback(progress.FileNameProgress);

                    // Besides progress reaching 100, a true isCompleted set by the GetResult
                    // timeout also ends the loop here.
                    if (progress.FileNameProgress >= 100 || isCompleted)
                    {
                        //完成一次扫描
                        isCompleted = true;
                        // When the event exists, it is signalled and the counters and reported
                        // progress drop back to 0 for the next scan.
                        if (scanNoCompleteEvent != IntPtr.Zero)
                        {
                            NativeMethod.SetEvent(scanNoCompleteEvent);
                            ScanPartitionIndex = 0;
                            ScanPartitionCount = 0;
                            progressCallback(0);
                        }
                        break;
                    }

                }
            }
            catch (Exception e)
            {
                // On failure, progress is reported as -1 together with the exception message, and
                // the error is logged.
                progressCallback((-1,e.Message));
                LogManager.CommonLogger.Info($"ReceiveProgress:{e.Message} {e.StackTrace}");
                Debugger.Log(2, "", $"ReceiveProgress:{e.Message} {e.StackTrace}");
            }
            finally
            {
                LogManager.CommonLogger.Info($"ReceiveProgress Finished");
                // A loop that ends on its own, by completion or error, pauses the scan process. One
                // ended by Pause or Stop leaves the command and its answer to them.
                if (!source.IsCancellationRequested)
                    Pause();
            }
        }
    }
}
