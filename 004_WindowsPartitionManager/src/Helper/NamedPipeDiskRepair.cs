/*
 * Drives a disk scan and partition-table repair through a helper process, reached over a read
 * pipe, a write pipe and shared memory, with one shared instance behind Instance. Start opens a 5
 * MiB view of an existing memory map and then runs the pipe channel. Each reply passes through
 * HandleReceivedData. It updates progress in CurrentProcess, keeps the valid scanned volumes in
 * _recPart, raises the subscribed events, and signals _blReady and _blRead. StopScanDisk,
 * ContinueScanDisk and ExitScanDisk send a small command frame. Repair opens the physical drive
 * and checks the licence size limit before running RepairPart and PostData. Clear and Dispose
 * release the handles and mapped memory held here.
 */
using System;
using System.Collections.Generic;
using System.IO.Pipes;
using System.Threading;
using System.ServiceProcess;
using System.Threading.Tasks;
using System.IO.MemoryMappedFiles;
using WindowsPartitionManager.Models;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Diagnostics;
using NativeEngine;
using WindowsPartitionManager.Common;
using WindowsPartitionManager.Helper.DiskDrive;

namespace WindowsPartitionManager.Helper
{
    public partial class NamedPipeDiskRepair : NamedPipeBase
    {
        /// <summary>
        /// Shared memory that Start opens by name; Clear disposes it and sets it back to null.
        /// </summary>
        MemoryMappedFile _mmf;

        /// <summary>
        /// View over the first 5 MiB of _mmf; it stays null if opening the map failed.
        /// </summary>
        MemoryMappedViewStream _view;

        CancellationTokenSource ctk;

        object key = new object();
        /// <summary>
        /// Raw handle to the physical drive, opened by Repair. Clear and Dispose close it and reset
        /// it to Zero, so a later call skips the close.
        /// </summary>
        private volatile IntPtr _hd;
        private volatile IntPtr _event;

        /// <summary>
        /// 当前函数的参数列表，完全符合方法的参数列表
        /// </summary>
        List<Volume> _deletePart = new List<Volume>();

        /// <summary>
        /// 扫描出来的分区列表
        /// </summary>
        public List<Volume> ScanPartitions => _recPart;

        #region 事件
        /// <summary>
        /// 恢复格式化分区进度事件
        /// </summary>
        Action<ProgressInfo> action = null;
        /// <summary>
        /// Handlers are called from the background progress task in HandleReceivedData, after
        /// StepProcessValue reaches 100.
        /// </summary>
        public event Action<ProgressInfo> ScanProgressChanged
        {
            add
            {
                action += value;
            }
            remove
            {
                action -= value;
            }
        }


        /// <summary>
        /// 扫描磁盘完成一个分区事件
        /// </summary>
        Action<Volume> _scanVolume = null;
        /// <summary>
        /// Raised for every scan-state reply, valid or not, while only valid volumes are added to
        /// ScanPartitions.
        /// </summary>
        public event Action<Volume> ScanVolumeChanged
        {
            add
            {
                _scanVolume += value;
            }
            remove
            {
                _scanVolume -= value;
            }
        }

        /// <summary>
        /// 扫描磁盘结束
        /// </summary>
        public Action<int> ScanCompleted;
        #endregion

        /// <summary>
        /// 父进程退出时需要清除的事件
        /// </summary>
        public void RemoveAllEvent()
        {
            // Each subscriber is removed one at a time from a snapshot of the invocation list,
            // which leaves the field null at the end.
            if (action != null)
            {
                foreach (Delegate item in action.GetInvocationList())
                {
                    action -= (Action<ProgressInfo>)item;
                }
            }

            if (_scanVolume != null)
            {
                foreach (Delegate item in _scanVolume.GetInvocationList())
                {
                    _scanVolume -= (Action<Volume>)item;
                }
            }
        }

        #region override
        /// <summary>
        /// Guards the lazy creation in Instance.
        /// </summary>
        static object _instanceLock = new object();
        static object _objLock = new object();
        static NamedPipeDiskRepair _instance = null;

        /// <summary>
        /// 单例模式，只返回一个对象
        /// </summary>
        public static NamedPipeDiskRepair Instance
        {
            get
            {
                // The null check sits inside the lock so that two first callers can't each build
                // an instance; only the read of _instance happens outside it.
                lock (_instanceLock)
                {
                    if (_instance == null)
                        _instance = new NamedPipeDiskRepair();
                }
                return _instance;
            }
        }

        /// <summary>
        /// 进程名
        /// </summary>
        public override string ProcessName { get { return ("WindowsPartitionManager.PortHelper.CLR"); } }

        /// <summary>
        /// 写管道名
        /// </summary>
        public override string WritePipeName { get { return ("WindowsPartitionManager_diskrepair_method"); } }

        /// <summary>
        /// 读管道名
        /// </summary>
        public override string ReadPipeName { get { return ("WindowsPartitionManager_rddiskrepair_method"); } }

        /// <summary>
        /// 以管理员启动子进程，并传入父进程id与管道名称
        /// </summary>
        public override string Arguments { get { return string.Format("{0} {1} {2}", System.Diagnostics.Process.GetCurrentProcess().Id, WritePipeName, ReadPipeName); } }

        /// <summary>
        /// 从子进程读取数据的缓冲区大小
        /// </summary>
        public override uint ReveiveBufferSize { get { return (8 * 1024 * 1024); } }
        #endregion
        /// <summary>
        /// 开启服务
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecuritySafeCritical]
        public void Start(RepairStareMethod repairStareMethod)
        {
            //扫描方法,需要开启服务得到结果
            //恢复格式化分区

            //0x1 创建并打开内存映射文件视图
            try
            {
                // OpenExisting doesn't create the map, so it must already exist. A failure is only
                // printed, the fields stay null, and the scan still goes ahead.
                _mmf = MemoryMappedFile.OpenExisting("WindowsPartitionManager_diskrepair_sharemm0", MemoryMappedFileRights.ReadWrite);
                _view = _mmf.CreateViewStream(0, 5 * 1024 * 1024);
            }
            catch(Exception e)
            {
                Debug.Print("主进程创建共享内存失败:{0}", e.Message);
            }
            //开启服务得到扫描的分区列表, 扫描到一个分区显示一个
            try
            {
                // Exceptions from the channel are logged; the scan then ends as a finished one does,
                // with what it found so far (nothing when no helper answers).
                ChannelCore(repairStareMethod);
            } catch(Exception e)
            {
                Debug.Print("开启服务失败{0}", e.Message);
                // Pipes are dropped first so that ScanCompleted handlers see a closed channel; the
                // count passed is whatever _recPart already holds.
                DropPipes();
                ScanCompleted?.Invoke(_recPart.Count);
            }

        }

        /// <summary>
        /// 修复分区表
        /// </summary>
        /// <param name="diskId"></param>
        /// <param name="createPart"></param>
        /// <param name="deletePart"></param>
        /// <returns></returns>
        [HandleProcessCorruptedStateExceptions]
        [SecuritySafeCritical]
        public int Repair(string diskId, List<WindowsPartitionManager.Models.Volume> createPart, List<WindowsPartitionManager.Models.Volume> deletePart)
        {
            // The list is only stored here; this method doesn't read it again.
            _deletePart = deletePart;
            //文件IO句柄
            _hd = IntPtr.Zero;
            // The last character of diskId is dropped; e.g. "12" gives \\.\PHYSICALDRIVE1.
            String path = @"\\.\PHYSICALDRIVE" + diskId.Substring(0, diskId.Length - 1);
            // A share mode of 0 asks for exclusive access, so the open fails while another handle
            // to the drive is held, and also without the right to open it read/write.
            _hd = Native.CreateFile(
                path,
                EFileAccess.GenericRead | EFileAccess.GenericWrite,
                0,
                IntPtr.Zero,
                ECreationDisposition.OpenExisting,
                0,
                IntPtr.Zero);
            if (_hd == Native.INVALID_HANDLE_VALUE)
            {
                Clear(); LogManager.CommonLogger.Debug("+++FinallySolve" + "禁止分区操作+++");
                // Clear runs before returning, so no handle or shared memory is left open on this
                // path.
                return CurrentProcess.AddWork((int)MoveDiskErrors.Show_Not_Auth_Errors);
            }

            // The total size in MiB, with each volume truncated on its own; volumes of 2 GiB and
            // 512.5 MiB give 2048 + 512 = 2560. An empty createPart counts as 8192.
            int DiskSize = 0;
            if (createPart.Count != 0)
                foreach (Volume vol in createPart)
                {
                    DiskSize += (int)(vol.Total_size / 1024 / 1024);
                }
            else DiskSize = 8192;

            bool isLimted = false;

            try
            {
                isLimted = !LicenseManager.CheckPermission(PermissionName.UnlimitMoveData);
            }
            catch (Exception)
            {
                // If the licence check throws, the run is treated as limited.
                isLimted = true;
            }
            // A limited licence blocks the repair only when the total exceeds
            // DEMO_UNLOCK_MAX_SIZE.
            if (isLimted && DiskSize > RegisterOption.DEMO_UNLOCK_MAX_SIZE)
            {
                Clear(); LogManager.CommonLogger.Debug("+++FinallySolve" + "demo结束+++");
                return CurrentProcess.AddWork((int)MoveDiskErrors.NoAuthForUnlockMaxSizeErrors);
            }

            //在这个线程中调用恢复函数
            try
            {
                // RepairPart must run before PostData hands over the open drive handle. Success is
                // then read from CurrentProcess. Both a failure and an exception return 10, and
                // every exit calls Clear, which closes _hd.
                RepairPart(createPart);
                PostData(_hd, 0);
                if (CurrentProcess.Success)
                {
                    Clear();
                    return 0;
                }
            }
            catch (Exception e)
            {
                LogManager.CommonLogger.Debug("+++FinallySolve" + "修复分区表异常: " + e.Message + e.StackTrace + "+++");
                Clear();
                return 10;
            }
            Clear();
            return 10;
        }

        /// <summary>
        /// Set after the first scan-info reply so that only one progress task is started; nothing
        /// shown here sets it back to false.
        /// </summary>
        bool _isTask = false;



        [HandleProcessCorruptedStateExceptions]
        [SecuritySafeCritical]
        void ConnectServer()
        {
            //和server连接
            WriteDataToPipe();
        }


        /// <summary>
        /// 停止扫描磁盘
        /// </summary>
        public void StopScanDisk()
        {
            // Frame layout: a 10-byte buffer with 0xCF in byte 0, the command type in byte 1 and
            // zeros after that.
            byte[] data = new byte[10];

            PipeScanCommandType pipeScanCommandType = PipeScanCommandType.READYSTATE;
            data[0] = 0xCF;
            data[1] = (byte)pipeScanCommandType;
            // Stopping resets _blReady so that it stays unsignalled until HandleReceivedData sets
            // it on the next reply.
            _blReady.Reset();
            SendBinaryCommand(true, data);
        }

        /// <summary>
        /// 继续扫描磁盘
        /// </summary>
        public void ContinueScanDisk()
        {
            byte[] data = new byte[10];

            PipeScanCommandType pipeScanCommandType = PipeScanCommandType.CONTINUESTATE;
            data[0] = 0xCF;
            data[1] = (byte)pipeScanCommandType;
            SendBinaryCommand(true, data);
        }

        /// <summary>
        /// 退出扫描磁盘
        /// </summary>
        public void ExitScanDisk()
        {
            byte[] data = new byte[10];

            PipeScanCommandType pipeScanCommandType = PipeScanCommandType.EXITSTATE;
            data[0] = 0xCF;
            data[1] = (byte)pipeScanCommandType;
            SendBinaryCommand(true, data);
        }

        /// <summary>
        /// 接收数据并且处理
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="msg"></param>
        /// <param name="obj"></param>
        void HandleReceivedData<T>(string msg, out PipeRepairReturnResult<T> obj)
        {
            // The message is deserialised first. Only a success result goes on to the type switch,
            // and every path through this method sets _blRead.
            _deserializer(msg, out obj);
            if (obj.Result == (int)ProtocolResultEnum.PROTOCOL_RESULT_ID.RESULT_ID_SUCCESS)
            {
                try
                {
                    switch(obj.Type)
                    {
                        case (sbyte)ProtocolTypeEnum.ProtocolTypeID.TYPE_ID_SCANPARTITION_INFO:
                            {
                                ProgressInfo objectTemp = (ProgressInfo)(object)obj.Data;
                                // Integer percentages. With Schedule 30 and Total 120, ExtenValue
                                // = 3000 / 120 = 25. With Scan_capacity 200, CurPartitionNum 3 and
                                // Total 120, SchedulePartition = 600 / 120 = 5.
                                ulong numerator = (ulong)objectTemp.Schedule * 100;
                                ulong quotient = numerator / (ulong)objectTemp.Total;
                                CurrentProcess.ExtenValue = quotient;
                                numerator = (ulong)objectTemp.Scan_capacity * (ulong)objectTemp.CurPartitionNum;
                                quotient = numerator / (ulong)objectTemp.Total;
                                CurrentProcess.SchedulePartition = quotient;
                                //通知UI可以开始扫描磁盘
                                if (!_isTask)
                                {
                                    // The task keeps the first info object it received, so its
                                    // Schedule stays fixed while ExtenValue changes with later
                                    // replies.
                                    Task.Run(() =>
                                    {
                                        CurrentProcess.RestartOneStep();
                                        while (CurrentProcess.StepProcessValue < 100)
                                        {
                                            Thread.Sleep(300);

                                            // The value is capped at 99; e.g. Schedule 30 +
                                            // ExtenValue 25 gives 55, and 60 + 50 gives 99. The
                                            // loop therefore exits only once StepProcessValue is
                                            // set to 100 somewhere else.
                                            ulong val = objectTemp.Schedule + CurrentProcess.ExtenValue > 99 ? 99 : objectTemp.Schedule + CurrentProcess.ExtenValue;

                                            CurrentProcess.StepProcessValue = val <= 99 ? val : 99;
                                        }
                                        if (action != null)
                                            action(objectTemp);
                                    });
                                }
                                _isTask = true;
                            }
                            break;

                        case (sbyte)ProtocolTypeEnum.ProtocolTypeID.TYPE_ID_SCANPARTITION_STATE:
                            {
                                ScanPartitionInfo objectTempData = (ScanPartitionInfo)(object)obj.Data;
                                Volume volume = objectTempData.VolPartition;
                                // Only volumes marked valid are kept, but each state reply still
                                // signals _blReady, which lets a paused sender go on.
                                if (objectTempData.Is_valid)
                                    _recPart.Add(volume);
                                if (_scanVolume != null)
                                    _scanVolume(volume);
                                _blReady.Set();
                            }
                            break;

                        default:
                            // Other reply types go to the handler registered for that type id,
                            // with Data passed as a string. A type with no handler is ignored, but
                            // _blReady is still set.
                            if (_dispatcher.ContainsKey((ushort)obj.Type))
                                _dispatcher[(ushort)obj.Type](obj.Data.ToString());
                            _blReady.Set();
                            break;
                    }
                }
                catch (Exception e)
                {
                    // A failure inside the handling is logged and Clear is run. The finally block
                    // still releases _blRead.
                    LogManager.CommonLogger.Debug(e.Message);
                    Clear();
                }
                finally
                {
                    _blRead.Set();
                }
            }
            else
            {
                // A non-success result tears the environment down, releases both events so that
                // nothing stays blocked, and marks the work as not written.
                Clear();
                _blReady.Set();
                _blRead.Set();
                CurrentProcess.Written = false;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        [SecuritySafeCritical]
        public override void Dispose()
        {
            // Runs the base dispose first, then frees the work map, drive handle and work view.
            // Unlike Clear, it leaves _mmf, _view and the command state as they are.
            base.Dispose();


            //关闭c#与c++共享工作内存里的句柄
            if (CurrentProcess.MemWorkMapFile != null)
            {
                CurrentProcess.MemWorkMapFile.Dispose();
                CurrentProcess.MemWorkMapFile = null;
            }
            if (_hd != Native.INVALID_HANDLE_VALUE && _hd != IntPtr.Zero)
            {
                NativeMethod.CloseHandle(_hd);
                _hd = IntPtr.Zero;
            }

            if (CurrentProcess.ShWorkView != null)
            {
                CurrentProcess.ShWorkView.Dispose();
                CurrentProcess.ShWorkView = null;
            }
        }

        /// <summary>
        /// 清除CLR环境
        /// </summary>
        public void Clear()
        {
            // Commands are disabled before anything is released. Each resource is nulled or zeroed
            // after release, so a repeated call skips what is already gone.
            CurrentProcess.CommandState.CanCommand = false;
            CurrentProcess.CommandState.CommandState = 1;
            //关闭c#与c++共享工作内存里的句柄
            if (CurrentProcess.MemWorkMapFile != null)
            {
                CurrentProcess.MemWorkMapFile.Dispose();
                CurrentProcess.MemWorkMapFile = null;
            }
            if (_hd != Native.INVALID_HANDLE_VALUE && _hd != IntPtr.Zero)
            {
                NativeMethod.CloseHandle(_hd);
                _hd = IntPtr.Zero;
            }
            if (CurrentProcess.ShWorkView != null)
            {
                CurrentProcess.ShWorkView.Dispose();
                CurrentProcess.ShWorkView = null;
            }
            if (_mmf != null)
            {
                _mmf.Dispose();
                _mmf = null;
            }
            if (_view != null)
            {
                _view.Dispose();
                _view = null;
            }
        }
    }
}
