using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Newtonsoft.Json;
using NativeEngine;
using TSEmbeddedPurchase;
using WindowsPartitionManager.Helper.DiskDrive;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The link to the repair helper: the scan request and the helper's messages are JSON texts
    /// (StreamString framing); the scan controls are 10-byte frames starting with 0xCF.
    /// </summary>
    public partial class NamedPipeDiskRepair
    {
        /// <summary>
        /// Released when the helper has answered a control frame or reported a partition.
        /// </summary>
        private readonly ManualResetEvent _blReady = new ManualResetEvent(false);

        /// <summary>
        /// Released after each handled message.
        /// </summary>
        private readonly AutoResetEvent _blRead = new AutoResetEvent(false);

        /// <summary>
        /// The valid partitions the scan found.
        /// </summary>
        private readonly List<Volume> _recPart = new List<Volume>();

        /// <summary>
        /// Handlers for message types the scan itself does not use, by type id.
        /// </summary>
        private readonly Dictionary<ushort, Action<string>> _dispatcher = new Dictionary<ushort, Action<string>>();

        private static void _deserializer<T>(string msg, out PipeRepairReturnResult<T> obj)
        {
            obj = JsonConvert.DeserializeObject<PipeRepairReturnResult<T>>(msg);
        }

        /// <summary>
        /// Sends the scan request, then handles the helper's messages until it reports a failure or
        /// closes the pipe; the pipes are dropped and ScanCompleted then gets the number of partitions
        /// found.
        /// </summary>
        private void ChannelCore(RepairStareMethod repairStareMethod)
        {
            _recPart.Clear();
            WriteDataToPipe();
            new StreamString(WritePipeClient).SendData(JsonConvert.SerializeObject(repairStareMethod));
            var reader = new StreamString(ReadPipeClient);
            try
            {
                while (true)
                {
                    string msg = reader.ReadData();
                    var head = JsonConvert.DeserializeObject<PipeRepairReturnResult<object>>(msg);
                    if (head.Type == (sbyte)ProtocolTypeEnum.ProtocolTypeID.TYPE_ID_SCANPARTITION_INFO)
                    {
                        HandleReceivedData(msg, out PipeRepairReturnResult<ProgressInfo> _);
                    }
                    else if (head.Type == (sbyte)ProtocolTypeEnum.ProtocolTypeID.TYPE_ID_SCANPARTITION_STATE)
                    {
                        HandleReceivedData(msg, out PipeRepairReturnResult<ScanPartitionInfo> _);
                    }
                    else
                    {
                        HandleReceivedData(msg, out PipeRepairReturnResult<object> _);
                    }
                    if (head.Result != (int)ProtocolResultEnum.PROTOCOL_RESULT_ID.RESULT_ID_SUCCESS)
                    {
                        break;
                    }
                }
            }
            catch (EndOfStreamException)
            {
            }
            DropPipes();
            ScanCompleted?.Invoke(_recPart.Count);
        }

        /// <summary>
        /// Closes and forgets both pipes, so the next scan connects on fresh ones.
        /// </summary>
        private void DropPipes()
        {
            _writePipe?.SafePipeClose();
            _writePipe = null;
            _readPipe?.SafePipeClose();
            _readPipe = null;
        }

        /// <summary>
        /// Connects both pipes when they are not connected yet.
        /// </summary>
        private void WriteDataToPipe()
        {
            if (!WritePipeClient.IsConnected)
            {
                WritePipeClient.Connect(5000);
            }
            if (!ReadPipeClient.IsConnected)
            {
                ReadPipeClient.Connect(5000);
            }
        }

        private void SendBinaryCommand(bool flush, byte[] data)
        {
            WriteDataToPipe();
            CurrentProcess.Written = true;
            WritePipeClient.Write(data, 0, data.Length);
            if (flush)
            {
                WritePipeClient.Flush();
            }
        }

        /// <summary>
        /// Hands the partitions to create to the repair engine.
        /// </summary>
        private static void RepairPart(List<Volume> createPart)
        {
            CurrentProcess.RepairPart(createPart.ConvertAll(v => Tuple.Create(v.Disk_offset, v.Total_size)));
        }

        /// <summary>
        /// Lets the repair engine write to the opened disk.
        /// </summary>
        private static void PostData(IntPtr disk, int flags)
        {
            CurrentProcess.PostData(disk, flags);
        }

        private enum PipeScanCommandType : byte
        {
            READYSTATE,
            CONTINUESTATE,
            EXITSTATE
        }

        private static class ProtocolTypeEnum
        {
            public enum ProtocolTypeID : sbyte
            {
                TYPE_ID_SCANPARTITION_INFO,
                TYPE_ID_SCANPARTITION_STATE
            }
        }

        private static class ProtocolResultEnum
        {
            public enum PROTOCOL_RESULT_ID
            {
                RESULT_ID_SUCCESS
            }
        }

        /// <summary>
        /// The error codes a refused repair returns.
        /// </summary>
        private enum MoveDiskErrors
        {
            Show_Not_Auth_Errors = 1,
            NoAuthForUnlockMaxSizeErrors
        }

        /// <summary>
        /// Scan progress: Schedule of Total done, Scan_capacity per partition, CurPartitionNum partitions so far.
        /// </summary>
        public class ProgressInfo
        {
            public ulong Schedule { get; set; }
            public ulong Total { get; set; }
            public ulong Scan_capacity { get; set; }
            public ulong CurPartitionNum { get; set; }
        }

        /// <summary>
        /// A partition the scan found; Is_valid when it can be restored.
        /// </summary>
        public class ScanPartitionInfo
        {
            public bool Is_valid { get; set; }
            public Volume VolPartition { get; set; }
        }

        private enum PermissionName
        {
            UnlimitMoveData
        }

        private static class LicenseManager
        {
            /// <summary>
            /// Unlimited data work belongs to a bought edition: refused while the free edition is registered.
            /// </summary>
            public static bool CheckPermission(PermissionName permission)
            {
                return !ObjectContainer.IsRegistered<IFreeEditionCustomer>();
            }
        }

        private static class RegisterOption
        {
            /// <summary>
            /// The MiB the free edition may restore: none is known, so it restores nothing.
            /// </summary>
            public const int DEMO_UNLOCK_MAX_SIZE = 0;
        }

        private static class Native
        {
            public static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

            [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
            public static extern IntPtr CreateFile(string lpFileName, EFileAccess dwDesiredAccess, EFileShare dwShareMode, IntPtr lpSecurityAttributes,
                ECreationDisposition dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);
        }
    }
}
