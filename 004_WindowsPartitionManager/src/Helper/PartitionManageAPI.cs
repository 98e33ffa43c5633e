using System;
using System.Linq;
using System.Threading.Tasks;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The disk operations of a disk clone, sent to the partition helper process through
    /// NamedPipeClient. Each call keeps its result code for GetPartitionOperationResult.
    /// </summary>
    public static class PartitionManageAPI
    {
        /// <summary>
        /// How long a clone request may wait for its answer (ms): the helper answers when the
        /// clone has ended.
        /// </summary>
        public const int CloneTimeOut = 24 * 60 * 60 * 1000;

        private static readonly object resultLock = new object();
        private static int lastErrorCode;
        private static int failedTimes;

        /// <summary>
        /// The disk clone last started; it completes when the clone ends.
        /// </summary>
        public static Task<PipeReturnResult<string>> RunningClone { get; private set; }

        /// <summary>
        /// Sends a request the helper answers only when its operation ends, waiting for the answer
        /// as long as the time given (ms); later requests wait as usual again.
        /// </summary>
        public static Task<PipeReturnResult<T>> RunLong<T>(Func<Task<PipeReturnResult<T>>> send, int timeOut)
        {
            int usual = NamedPipeClient.Instance.TimeOut;
            NamedPipeClient.Instance.TimeOut = timeOut;
            Task<PipeReturnResult<T>> running = send();
            running.ContinueWith(_ => NamedPipeClient.Instance.TimeOut = usual);
            return running;
        }

        /// <summary>
        /// How many partitions a disk of this style holds: four primaries on MBR, 128 on GPT.
        /// </summary>
        public static int GetPartitionMaxCountEachDisk(DiskInfo disk)
        {
            return disk.Dpt_type == PartitionTableType.MBR ? 4 : 128;
        }

        /// <summary>
        /// The allocated partitions of the disk.
        /// </summary>
        public static int GetCountSubPartitions(DiskInfo disk)
        {
            return disk.Partitions.Count(e => e.Origin_partition_type != OriginPartitionType.Unallocated);
        }

        /// <summary>
        /// Clears the disk and gives it a new, empty partition table of the style; 0 when the helper
        /// did it. subPartitionCount is the number of partitions that go.
        /// </summary>
        public static int CreatePartitionTable(int diskIndex, PartitionTableType style, int subPartitionCount, bool keepPartitions)
        {
            DiskInfo disk = FindDisk(diskIndex);
            if (disk == null || (keepPartitions && subPartitionCount > 0))
            {
                return Keep(ErrorCode.NOFIND_DESTDISK);
            }
            PipeReturnResult<bool> result = NamedPipeClient.Instance.DiskClean(new DiskCleanMsg { Disk_id = disk.Device_id, Is_mbr = style == PartitionTableType.MBR });
            return Keep(result.Error_code == ErrorCode.None && !result.Data ? ErrorCode.CLEAR_DESTDISK_ERR : result.Error_code);
        }

        /// <summary>
        /// The result code of the last operation and how many operations in a row have failed.
        /// </summary>
        public static int GetPartitionOperationResult(out int errCode, out int retryTime)
        {
            lock (resultLock)
            {
                errCode = lastErrorCode;
                retryTime = failedTimes;
            }
            return 0;
        }

        /// <summary>
        /// Checks the source of a disk clone: the partition the system starts from (the active one,
        /// else the system partition) is the one to clone from.
        /// </summary>
        public static ErrorCode CheckSrcPartionStyleForCloneDisk(DiskInfo source, DiskInfo target, out SelectCloneDiskMsgTip tip)
        {
            tip = new SelectCloneDiskMsgTip
            {
                PartitionInfo = source.Partitions.FirstOrDefault(e => e.Boot_indicator) ?? source.Partitions.FirstOrDefault(e => e.Is_system_partition)
            };
            if (target == null)
            {
                return ErrorCode.NOFIND_DESTDISK;
            }
            return tip.PartitionInfo == null ? ErrorCode.NOT_FIND_VOLUME : ErrorCode.None;
        }

        /// <summary>
        /// Gives the clone of the two disks its identifier; the disks must differ.
        /// </summary>
        public static int SetCloneDiskGUID(string sourcePhysicalNum, string targetPhysicalNum, out string guid)
        {
            guid = Guid.NewGuid().ToString("B");
            return sourcePhysicalNum == targetPhysicalNum ? (int)ErrorCode.ERROR_PARA : 0;
        }

        /// <summary>
        /// Starts the clone of the source disk onto the target disk as the target is laid out.
        /// </summary>
        public static int StartDiskClone(int sourceIndex, int targetIndex)
        {
            DiskInfo source = FindDisk(sourceIndex);
            DiskInfo target = FindDisk(targetIndex);
            if (source == null || target == null)
            {
                return Keep(ErrorCode.NOFIND_DESTDISK);
            }
            return StartClone(new DiskCloneMsg { Source_disk_id = source.Device_id, Target_disk_info = target });
        }

        /// <summary>
        /// Starts a clone onto an empty target: the helper first lays the target out after the
        /// source, then clones onto that layout.
        /// </summary>
        public static int LocateForDiskClone(int sourceIndex, int targetIndex)
        {
            DiskInfo source = FindDisk(sourceIndex);
            DiskInfo target = FindDisk(targetIndex);
            if (source == null || target == null)
            {
                return Keep(ErrorCode.NOFIND_DESTDISK);
            }
            PipeReturnResult<DiskInfo> preview = NamedPipeClient.Instance.CalcDiskPreview(new DiskCloneMsg { Source_disk_id = source.Device_id, Target_disk_info = target });
            if (preview.Error_code != ErrorCode.None || preview.Data == null)
            {
                return Keep(preview.Error_code == ErrorCode.None ? ErrorCode.DISKCLONEPREVIEWFAILED : preview.Error_code);
            }
            return StartClone(new DiskCloneMsg { Source_disk_id = source.Device_id, Target_disk_info = preview.Data });
        }

        /// <summary>
        /// A clone the helper refuses is answered at once; one under way keeps its request open
        /// until it ends, so after two seconds without an answer it has started.
        /// </summary>
        private static int StartClone(DiskCloneMsg clone)
        {
            RunningClone = RunLong(() => NamedPipeClient.Instance.StartCloneDisk(clone), CloneTimeOut);
            return Keep(RunningClone.Wait(2000) ? RunningClone.Result.Error_code : ErrorCode.None);
        }

        private static DiskInfo FindDisk(int index)
        {
            return App.DiskInfoCollection.Disks.FirstOrDefault(e => e.Index == index);
        }

        private static int Keep(ErrorCode errorCode)
        {
            lock (resultLock)
            {
                lastErrorCode = (int)errorCode;
                failedTimes = errorCode == ErrorCode.None ? 0 : failedTimes + 1;
            }
            return (int)errorCode;
        }
    }
}
