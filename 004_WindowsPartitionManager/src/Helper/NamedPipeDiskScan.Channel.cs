using System;
using System.Diagnostics;
using System.IO;
using WindowsPartitionManager.Common;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The link to DiskScan.exe: commands (a 4-byte id, then the payload) go on the write pipe; the
    /// scan process answers by signalling the complete event and putting its record at the start of
    /// the shared file; this side signals the no-complete event when a scan has ended.
    /// </summary>
    public partial class NamedPipeDiskScan
    {
        /// <summary>
        /// The command ids of the scan process.
        /// </summary>
        private enum PipeMsgCmd
        {
            DoMortMultiPartionsData,
            DoMortMultiPartionsDataOnSmallMemory,
            DoMortSingleHarddiskData,
            DoMortSingleHarddiskDataOnSmallMemory,
            DoMortSingleHarddiskDataAllSectorSearch,
            DoMortSingleHarddiskDataSearchOnSuspensionPartition,
            DoCorrectMessage,
            DoCorrectMessageOnSmallMemory,
            DoPause,
            DoResume,
            DoStop,
            DoGetResult
        }

        /// <summary>
        /// What a scan covers.
        /// </summary>
        public enum ScanDataType
        {
            MultiPartitionsData,
            SingleHarddiskData,
            SingleHarddiskDataAllSectorSearch,
            SingleHarddiskDataSearchOnSuspensionPartition
        }

        private const string ScanCompleteEventName = "DiskScanCompleteEvent";
        private const string ScanNoCompleteEventName = "DiskScanNoCompleteEvent";

        /// <summary>
        /// Gets each progress value: the percentage, or (-1, message) when the progress read failed.
        /// </summary>
        public Action<object> progressCallback = delegate { };

        /// <summary>
        /// Connects when the pipes are not connected yet, starting the scan process if needed.
        /// </summary>
        private void CheckReadPipeServer()
        {
            if (!WritePipeClient.IsConnected || !ReadPipeClient.IsConnected)
            {
                StartCommunicationWithServer(true, out _);
            }
        }

        /// <summary>
        /// 0 when the pipes are connected and both events exist; -1 with the reason otherwise.
        /// </summary>
        private int StartCommunicationWithServer(bool startProcess, out string error)
        {
            try
            {
                if (startProcess && Process.GetProcessesByName(Path.GetFileNameWithoutExtension(ProcessName)).Length == 0)
                {
                    _process = Process.Start(new ProcessStartInfo(ExePath, Arguments) { UseShellExecute = false, CreateNoWindow = true });
                }
                if (!WritePipeClient.IsConnected)
                {
                    WritePipeClient.Connect(5000);
                }
                if (!ReadPipeClient.IsConnected)
                {
                    ReadPipeClient.Connect(5000);
                }
                lock (disposeLock)
                {
                    if (scanCompleteEvent == IntPtr.Zero)
                    {
                        scanCompleteEvent = NativeMethod.CreateEvent(IntPtr.Zero, false, false, ScanCompleteEventName);
                    }
                    if (scanNoCompleteEvent == IntPtr.Zero)
                    {
                        scanNoCompleteEvent = NativeMethod.CreateEvent(IntPtr.Zero, false, false, ScanNoCompleteEventName);
                    }
                }
                error = null;
                return 0;
            }
            catch (Exception e)
            {
                error = e.Message;
                LogManager.CommonLogger.Info($"StartCommunicationWithServer:{e.Message}");
                return -1;
            }
        }

        private void CloseDownPipe()
        {
            _writePipe?.SafePipeClose();
            _writePipe = null;
            _readPipe?.SafePipeClose();
            _readPipe = null;
            lock (disposeLock)
            {
                NativeMethod.CloseHandle(scanCompleteEvent);
                NativeMethod.CloseHandle(scanNoCompleteEvent);
                scanCompleteEvent = IntPtr.Zero;
                scanNoCompleteEvent = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Zeroes the shared file, so an old record is not read as the new scan's.
        /// </summary>
        private void ClearObject()
        {
            if (memoryMapView == null)
            {
                return;
            }
            memoryMapView.Position = 0;
            memoryMapView.Write(new byte[memoryMapView.Length], 0, (int)memoryMapView.Length);
            memoryMapView.Flush();
        }

        /// <summary>
        /// Returns once the scan process has taken everything written.
        /// </summary>
        private void WriteWait()
        {
            WritePipeClient.Flush();
            WritePipeClient.WaitForPipeDrain();
        }

        /// <summary>
        /// Blocks until the scan process signals its next record; false when the wait failed.
        /// </summary>
        private bool ReadWait()
        {
            return NativeMethod.WaitForSingleObject(scanCompleteEvent, NativeMethod.INFINITE) == 0;
        }
    }
}
