/*
 * Sends commands to a separate helper process over named pipes and returns its typed replies. It
 * also keeps a cached disk list that is refreshed on read. Each command method wraps its payload
 * in a PipeMsg with a PipeMsgCmd code and serializes it to JSON. It then passes the JSON to the
 * string overload of SendMsg, which fills a PipeReturnResult of the expected type. Methods
 * returning Task run that blocking exchange on the thread pool, while the others block the calling
 * thread until the reply arrives. The disk cache in DiskInfos is resynced from
 * App.DiskInfoCollection at most once per second.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Diagnostics;
using WindowsPartitionManager.Models;
using TS.Common;
using TS.Language;
using System.Windows;
using System.Windows.Threading;
using System.Linq;

namespace WindowsPartitionManager.Helper
{
    public class NamedPipeClient : NamedPipeBase
    {
        #region 单例注册

        /// <summary>
        /// Guards only the lazy creation in Instance; nothing else in the class takes this lock.
        /// </summary>
        private static readonly object instanceObj = new object(); //线程锁

        private static NamedPipeClient _instance;

        /// <summary>
        /// These overrides give the base class the helper's process name, the write and read pipe
        /// names and the launch arguments.
        /// </summary>
        public override string ProcessName { get => Resource.PartitionMgrAdmin; }

        public override string WritePipeName { get => AppConstants.PIPE_PARTITION_WRITE_NAME; }

        public override string ReadPipeName { get => AppConstants.PIPE_PARTITION_READ_NAME; }

        public override string Arguments { get => AppConstants.PARTITION_ELEVATED_ARGUMENTS; }

        public static NamedPipeClient Instance
        {
            get
            {
                // The first null check skips the lock once the instance exists. The ??= inside the
                // lock repeats the check, so when two threads both pass the outer test, only the
                // first one to enter creates the client.
                if (_instance == null)
                {
                    lock (instanceObj)
                    {
                        _instance ??= new NamedPipeClient();

                    }
                }
                return _instance;
            }
        }
        /// <summary>
        /// Private, so Instance is the only way to get a client.
        /// </summary>
        private NamedPipeClient()
        {
        }


        #endregion
        #region 属性、字段



        public bool IsExcuting { get; set; } = true;

        /// <summary>
        /// Ticks of the last cache refresh. It starts at 0, so the first read of DiskInfos always
        /// refreshes, because DateTime.Now.Ticks is far above 10,000,000.
        /// </summary>
        private long _timeRecord;


        #endregion

        #region 缓存


        /// <summary>
        /// A public field, so callers can read or replace the list directly without going through
        /// the throttled refresh in DiskInfos.
        /// </summary>
        public List<DiskInfo> _diskInfos = new();

        /// <summary>
        /// Reads through DiskInfos, so checking HasDisk can itself trigger a refresh and a log
        /// line.
        /// </summary>
        public bool HasDisk => DiskInfos.Any();

        /// <summary>
        /// 返回数据
        /// </summary>
        public List<DiskInfo> DiskInfos
        {
            get
            {


                // StackTrace(1) skips this getter's own frame, so frame 0 is the caller; its name
                // is used only in the log message.
                StackTrace st = new StackTrace(1);
                string methodName = $"{st.GetFrame(0).GetMethod().ReflectedType?.FullName}.{st.GetFrame(0).GetMethod().Name}";

                // A tick is 100 ns, so 10,000,000 ticks is one second. For example, a read at T
                // refreshes, a read at T+0.4 s returns the list unchanged, and a read at T+1.2 s
                // refreshes again.
                if (DateTime.Now.Ticks - _timeRecord >= 10000000L)
                {
                    _timeRecord = DateTime.Now.Ticks;
                    // Only disks already in the cache are looked up again by Index, so a disk new
                    // to App.DiskInfoCollection is not added and an empty cache stays empty. The
                    // list object is replaced, so a reference taken earlier keeps the old entries.
                    _diskInfos = _diskInfos.Select(e => RefreshDiskInfo(e)).ToList();
                    Common.LogManager.CommonLogger.Info("Get Physical DiskInfos Disk And Volume in " + methodName);
                }

                return _diskInfos;
            }
        }
        /// <summary>
        /// The disk as the last enumeration (App.DiskInfoCollection) holds it; the cached entry when
        /// that disk is no longer listed.
        /// </summary>
        private static DiskInfo RefreshDiskInfo(DiskInfo diskInfo)
        {
            // Takes the first disk with the same Index.
            return App.DiskInfoCollection.Disks.FirstOrDefault(d => d.Index == diskInfo.Index) ?? diskInfo;
        }
        #endregion



        #region 发送指令


        /// <summary>
        /// T is inferred from the caller's out variable. The whole PipeMsg, with Cmd and Data, is
        /// serialized with Json.NET's default settings before being sent.
        /// </summary>
        public void SendMsg<P, T>(PipeMsg<P> msg, out PipeReturnResult<T> result) => SendMsg(JsonConvert.SerializeObject(msg), out result);


        /// <summary>
        /// Task.Run keeps the blocking pipe round trip off the caller's thread; the task's result
        /// is whatever SendMsg filled in.
        /// </summary>
        public Task<PipeReturnResult<string>> StartMigrated(StartMigrateMsg migrateStartInfo) => Task.Run(() =>
        {

            SendMsg(new PipeMsg<StartMigrateMsg>() { Cmd = PipeMsgCmd.StartMigrate, Data = migrateStartInfo }, out PipeReturnResult<string> result);

            return result;
        });

        public Task<PipeReturnResult<string>> StartCloneDisk(DiskCloneMsg diskCloneInfo) => Task.Run(() =>
        {
            SendMsg(new PipeMsg<DiskCloneMsg>() { Cmd = PipeMsgCmd.DiskClone, Data = diskCloneInfo }, out PipeReturnResult<string> result);

            return result;

        });

        /// <summary>
        /// Synchronous: the caller's thread waits for the helper's reply.
        /// </summary>
        public PipeReturnResult<bool> SetStartDisk(SetStartDiskMsg setStartInfo)
        {
            SendMsg(new PipeMsg<SetStartDiskMsg>() { Cmd = PipeMsgCmd.SetStartDisk, Data = setStartInfo }, out PipeReturnResult<bool> result);

            return result;
        }

        /// <summary>
        /// The PartitionClone command is sent whatever value isSmallToLarge has.
        /// </summary>
        public Task<PipeReturnResult<bool>> StartClonePartition(PartitionCloneMsg partitionCloneInfo, bool isSmallToLarge = true) => Task.Run(() =>
       {
           SendMsg(new PipeMsg<PartitionCloneMsg>() { Cmd = PipeMsgCmd.PartitionClone, Data = partitionCloneInfo }, out PipeReturnResult<bool> result);

           return result;
       });

        /// <summary>
        /// The analysis result comes back as a ClusterAreaInfoCollection inside the reply.
        /// </summary>
        public PipeReturnResult<ClusterAreaInfoCollection> PartitionAnalys(PartitionAnalysMsg partitionAnalysMsg)
        {
            SendMsg(new PipeMsg<PartitionAnalysMsg>() { Cmd = PipeMsgCmd.PartitionAnalys, Data = partitionAnalysMsg }, out PipeReturnResult<ClusterAreaInfoCollection> result);


            return result;

        }

        /// <summary>
        /// Sends the same DiskCloneMsg type as StartCloneDisk but asks only for a computed preview
        /// DiskInfo.
        /// </summary>
        public PipeReturnResult<DiskInfo> CalcDiskPreview(DiskCloneMsg diskCloneMsg)
        {
            SendMsg(new PipeMsg<DiskCloneMsg>() { Cmd = PipeMsgCmd.CalcDiskAutoPreview, Data = diskCloneMsg }, out PipeReturnResult<DiskInfo> result);

            return result;

        }

        public PipeReturnResult<bool> SetAutoMountDisk(List<int> diskIndexs)
        {
            // The payload is the bare list of disk indexes.
            SendMsg(new PipeMsg<List<int>> { Cmd = PipeMsgCmd.AutoMountPoint, Data = diskIndexs }, out PipeReturnResult<bool> result);
            return result;

        }

        public PipeReturnResult<bool> DiskClean(DiskCleanMsg diskCleanMsg)
        {
            SendMsg(new PipeMsg<DiskCleanMsg> { Cmd = PipeMsgCmd.DiskClean, Data = diskCleanMsg }, out PipeReturnResult<bool> result);
            return result;

        }

        public PipeReturnResult<bool> DiskOnline(DiskOnlineMsg diskOnlineMsg)
        {
            SendMsg(new PipeMsg<DiskOnlineMsg> { Cmd = PipeMsgCmd.DiskOnline, Data = diskOnlineMsg }, out PipeReturnResult<bool> result);
            return result;

        }

        /// <summary>
        /// Data is left unset, so the DiskOnlineMsg payload serializes as null; only the command
        /// code matters here.
        /// </summary>
        public PipeReturnResult<bool> IsMultiSystem()
        {
            SendMsg(new PipeMsg<DiskOnlineMsg> { Cmd = PipeMsgCmd.MultiSystem }, out PipeReturnResult<bool> result);
            return result;

        }

        public bool CheckFileSystemSize(ChekcFileSystemMsg chekcFileSystemMsg)
        {
            SendMsg(new PipeMsg<ChekcFileSystemMsg> { Cmd = PipeMsgCmd.CheckFileSystemSize, Data = chekcFileSystemMsg }, out PipeReturnResult<bool> result);
            // Error_code None means the helper's own answer is returned.
            if (result.Error_code == ErrorCode.None)
            {
                return result.Data;
            }
            else
            {
                Common.LogManager.CommonLogger.Error($"CMD:CheckFileSystemSize errcode:{result.Error_code} errinfo:{result.Message}");
                // On any error the check reports true, and the failure is only logged.
                return true;
            }
        }

        public PipeReturnResult<int> GetVolumeNumber(VolumeNumberGetMsg volumeNumberGetMsg)
        {
            // The int answer comes back in the reply's Data.
            SendMsg(new PipeMsg<VolumeNumberGetMsg> { Cmd = PipeMsgCmd.GetVolumeNumber, Data = volumeNumberGetMsg }, out PipeReturnResult<int> result);
            return result;

        }

        public bool DeleteShadowCopy(List<string> partIds)
        {
            SendMsg(new PipeMsg<List<string>> { Cmd = PipeMsgCmd.DeleteShadowCopy, Data = partIds }, out PipeReturnResult<bool> result);
            // Failures are only logged with the helper's message.
            if (result.Error_code != ErrorCode.None)
                Common.LogManager.CommonLogger.Error($"DeleteShadowCopy {result.Message}");
            // True is returned whatever the helper answered, so callers cannot detect a failed
            // deletion from this value.
            return true;
        }

        public Task<PipeReturnResult<bool>> StartConvertFormat(DiskInfo diskInfo) => Task.Run(() =>
        {
            // The whole DiskInfo is serialized as the payload.
            SendMsg(new PipeMsg<DiskInfo>() { Cmd = PipeMsgCmd.DiskConvertFormat, Data = diskInfo }, out PipeReturnResult<bool> result);
            return result;
        });

        public Task<PipeReturnResult<bool>> StartPEBurn(StartBurnMsg startBurnMsg) => Task.Run(() =>
        {
            SendMsg(new PipeMsg<StartBurnMsg>() { Cmd = PipeMsgCmd.PEStartBurn, Data = startBurnMsg }, out PipeReturnResult<bool> result);
            return result;
        });

      

        public PipeReturnResult<ISODeviceInfo> GetBurnDeviceInfo()
        {
            // Commands that need no payload send an empty string as Data.
            SendMsg(new PipeMsg<string>() { Cmd = PipeMsgCmd.GetBurnDevice, Data = "" }, out PipeReturnResult<ISODeviceInfo> result);
            return result;
        }

        public PipeReturnResult<bool> DestoryBurnTask()
        {
            // Asks the helper to end the burn task; the boolean reply is passed straight back.
            SendMsg(new PipeMsg<string>() { Cmd = PipeMsgCmd.DestoryBurn, Data = "" }, out PipeReturnResult<bool> result);
            return result;
        }

        public PipeReturnResult<bool> DeleteBitLockerPart(DeleteBitLockerPartInfo deleteBitLockerPartInfo)
        {
            // The reply is passed through unchanged; errors stay in Error_code and Message for the
            // caller.
            SendMsg(new PipeMsg<DeleteBitLockerPartInfo>() { Cmd = PipeMsgCmd.DeleteBitLocker, Data = deleteBitLockerPartInfo }, out PipeReturnResult<bool> result);
            return result;
        }

        public Task<PipeReturnResult<bool>> ScanPartFile(ScanPartFileMsg scanPartFileMsg) => Task.Run(() =>
        {
            SendMsg(new PipeMsg<ScanPartFileMsg>() { Cmd = PipeMsgCmd.ScanPartFile, Data = scanPartFileMsg }, out PipeReturnResult<bool> result);
            return result;
        });



        public PipeReturnResult<bool> CheckConvert()
        {
            // No payload; the helper answers a yes/no check through the boolean reply.
            SendMsg(new PipeMsg<string>() { Cmd = PipeMsgCmd.CheckPartConvert, Data = "" }, out PipeReturnResult<bool> result);

            return result;

        }

        public Task<PipeReturnResult<bool>> StartConvert(ConvertFileSystemMsg convertFileSystemMsg) => Task.Run(() =>
        {
            SendMsg(new PipeMsg<ConvertFileSystemMsg> { Cmd = PipeMsgCmd.StartConvert, Data = convertFileSystemMsg }, out PipeReturnResult<bool> result);
            return result;

        });
        public PipeReturnResult<List<NTFSLargeFileInfo>> GetPartFiles()
        {
            // Returns the file list the helper reports; the caller later marks entries as selected
            // before calling MovePartFiles.
            SendMsg(new PipeMsg<string>() { Cmd = PipeMsgCmd.GetFileInfo, Data = "" }, out PipeReturnResult<List<NTFSLargeFileInfo>> result);
            return result;
        }
        public Task<PipeReturnResult<List<string>>> MovePartFiles(List<NTFSLargeFileInfo> nTFSLargeFileInfos) => Task.Run(() =>
        {
            // Only entries with IsSelected are sent; if none are selected, an empty list is sent.
            SendMsg(new PipeMsg<List<NTFSLargeFileInfo>>() { Cmd = PipeMsgCmd.MoveLargeFile, Data = nTFSLargeFileInfos.Where(it => it.IsSelected).ToList() }, out PipeReturnResult<List<string>> result);
            return result;
        });


        public Task<PipeReturnResult<UpdateCheckInfo>> GetUpdateCheckInfo() => Task.Run(() =>
        {
            // The message carries no WindowsType value, so the helper receives that enum's default.
            SendMsg(new PipeMsg<WindowsType> { Cmd = PipeMsgCmd.UpdateCheck }, out PipeReturnResult<UpdateCheckInfo> result);

            return result;

        });

        public PipeReturnResult<bool> DestroyMemory()
        {
            // The command sent is DestroyConvert.
            SendMsg(new PipeMsg<string>() { Cmd = PipeMsgCmd.DestroyConvert, Data = "" }, out PipeReturnResult<bool> result);
            return result;
        }

        public Task<PipeReturnResult<int>> Win11Update(Win11Update win11Update) => Task.Run(() =>
        {
            // The helper's answer for this command is an int.
            SendMsg(new PipeMsg<Win11Update> { Cmd = PipeMsgCmd.Win11Update, Data = win11Update }, out PipeReturnResult<int> result);

            return result;

        });

        /// <summary>
        /// Has the helper start erasing the ranges of the disks; it answers which disks it started
        /// on and which failed, and erases in the background.
        /// </summary>
        public Task<PipeReturnResult<DiskDataParsePipeMsgReceiveInfo>> StartDataParse(DiskDataParsePipeMsgSendInfo diskDataParseInfo) => Task.Run(() =>
        {
            // The task completes when the helper replies with its started and failed lists.
            SendMsg(new PipeMsg<DiskDataParsePipeMsgSendInfo> { Cmd = PipeMsgCmd.PartDataParse, Data = diskDataParseInfo }, out PipeReturnResult<DiskDataParsePipeMsgReceiveInfo> result);
            return result;
        });


        #endregion


    }
}
