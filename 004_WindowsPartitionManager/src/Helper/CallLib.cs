using System;
using System.Threading.Tasks;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The states a disk clone reports.
    /// </summary>
    public enum CloneState
    {
        CLONE_START,
        CLONE_PROGRESS,
        CLONE_PROGRESS_END,
        SYSTEM_FILE_PROGRESS,
        PARTITION_END,
        CLONE_ERROR,
        CANCEL_CLONE,
        REPAIR_BOOT_START,
        REPAIR_BOOT_SUCCESS,
        REPAIR_BOOT_ERROR,
        CLONE_OVER,
        CLONE_REPORT
    }

    public static class MyNative
    {
        public enum CloneCmdType
        {
            Start_clone_disk
        }

        public enum RepairBootCmdType
        {
            Start_repairBoot
        }
    }

    /// <summary>
    /// Runs the data-disk clone through the partition helper (NamedPipeClient) and reports its
    /// progress (NamedPipeClientQuery) as the clone page reads it.
    /// </summary>
    public static class CallLib
    {
        /// <summary>
        /// The result code of a progress report while the clone still runs.
        /// </summary>
        public const int Running = -1;

        private const double MB = 1024 * 1024;

        /// <summary>
        /// Each progress of the running clone or boot repair.
        /// </summary>
        public static event Action<CloneProgressInfo> CloneProgressChanged;

        /// <summary>
        /// Clones the source disk of the shared clone info onto its target, reporting the progress
        /// each second and the end.
        /// </summary>
        public static void CloneCtrl(MyNative.CloneCmdType command)
        {
            BasicInfo info = DiskDataService.Instance.BasicInfo;
            DiskInfo source = info.SourceDiskInfo;
            DiskInfo target = info.TargetDiskInfo;
            BindingStaticValueCollection.SetValue(CloneDiskHandler.TargetDiskValue, target);
            long cloneBytes = (long)source.Total_Used_Size;
            int totalMB = (int)(cloneBytes / MB);
            Report(new CloneProgressInfo { code = CloneState.CLONE_START, uRetCode = Running }, target, totalMB);
            Task<PipeReturnResult<string>> running = PartitionManageAPI.RunLong(
                () => NamedPipeClient.Instance.StartCloneDisk(new DiskCloneMsg { Source_disk_id = source.Device_id, Target_disk_info = target }), PartitionManageAPI.CloneTimeOut);
            long lastBytes = 0;
            DateTime lastTime = DateTime.Now;
            string letter = null;
            while (!running.Wait(1000))
            {
                PipeReturnResult<CloneProgressInfo> result = NamedPipeClientQuery.Instance.GetCloneProgressInfo();
                if (result.Error_code != ErrorCode.None || result.Data == null)
                {
                    continue;
                }
                CloneProgressInfo progress = result.Data;
                letter = progress.Letter;
                progress.pFile = @"\\.\Volume\" + progress.Letter;
                progress.iPercent = cloneBytes > 0 ? progress.ClonedSize * 100.0 / cloneBytes : 0;
                progress.speed = (progress.ClonedSize - lastBytes) / (DateTime.Now - lastTime).TotalSeconds;
                progress.code = CloneState.CLONE_PROGRESS;
                progress.uRetCode = Running;
                progress.WholeCopySize = (int)(progress.ClonedSize / MB);
                lastBytes = progress.ClonedSize;
                lastTime = DateTime.Now;
                Report(progress, target, totalMB);
            }
            ErrorCode end = running.Result.Error_code;
            Report(new CloneProgressInfo
            {
                code = end == ErrorCode.None ? CloneState.CLONE_PROGRESS_END : CloneState.CLONE_ERROR,
                pFile = letter == null ? null : @"\\.\Volume\" + letter,
                iPercent = end == ErrorCode.None ? 100 : (cloneBytes > 0 ? lastBytes * 100.0 / cloneBytes : 0),
                uRetCode = (int)end,
                WholeCopySize = end == ErrorCode.None ? totalMB : (int)(lastBytes / MB)
            }, target, totalMB);
        }

        /// <summary>
        /// Makes the clone's target start the cloned system, reporting the start and the result.
        /// </summary>
        public static void CloneCtrl(MyNative.RepairBootCmdType command)
        {
            DiskInfo target = DiskDataService.Instance.BasicInfo.TargetDiskInfo;
            Report(new CloneProgressInfo { code = CloneState.REPAIR_BOOT_START, uRetCode = Running }, target, 0);
            ErrorCode result = CloneDiskHandler.Instance.RepairMBR(target.Column1Text, out ModuleType osType);
            Log.LogInstance.Info("Boot repair of disk {0} ({1}): {2}", target.Index, osType, result);
            Report(new CloneProgressInfo
            {
                code = result == ErrorCode.None ? CloneState.REPAIR_BOOT_SUCCESS : CloneState.REPAIR_BOOT_ERROR,
                uRetCode = (int)result
            }, target, 0);
        }

        /// <summary>
        /// Takes the clone's last report: a failed clone is told to the user, every end is logged.
        /// </summary>
        public static void PassProgressInfo(CloneProgressInfo info)
        {
            Log.LogInstance.Info("Clone ended: {0}, code {1}, {2} MB", info.code, info.uRetCode, info.TotalProcessSize);
            if (info.code == CloneState.CLONE_REPORT && info.uRetCode != (int)ErrorCode.None)
            {
                AppMessageBox.Instance.ShowMsgBox(TS.Language.LanguageInfo.tid_top_tip, ErrorService.Instance.GetMsg((uint)info.uRetCode) + "(ErrCode:" + info.uRetCode + ")", MsgType.MT_WARN_OK);
            }
        }

        private static void Report(CloneProgressInfo progress, DiskInfo target, int totalMB)
        {
            progress.key = target.Column1Text;
            progress.diskNo = target.Index;
            progress.TotalProcessSize = totalMB;
            CloneProgressChanged?.Invoke(progress);
        }
    }
}
