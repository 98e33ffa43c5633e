using System;
using System.Linq;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The disk operations of a disk clone, sent to the partition helper process through
    /// NamedPipeClient. Each call keeps its result code for GetPartitionOperationResult.
    /// </summary>
    public static class PartitionManageAPI
    {
        private static readonly object resultLock = new object();
        private static int lastErrorCode;
        private static int failedTimes;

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
        /// Clones the source disk onto the target disk as the target is laid out.
        /// </summary>
        public static int StartDiskClone(int sourceIndex, int targetIndex)
        {
            DiskInfo source = FindDisk(sourceIndex);
            DiskInfo target = FindDisk(targetIndex);
            if (source == null || target == null)
            {
                return Keep(ErrorCode.NOFIND_DESTDISK);
            }
            return Keep(NamedPipeClient.Instance.StartCloneDisk(new DiskCloneMsg { Source_disk_id = source.Device_id, Target_disk_info = target }).Result.Error_code);
        }

        /// <summary>
        /// Clones onto an empty target: the helper first lays the target out after the source,
        /// then clones onto that layout.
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
            return Keep(NamedPipeClient.Instance.StartCloneDisk(new DiskCloneMsg { Source_disk_id = source.Device_id, Target_disk_info = preview.Data }).Result.Error_code);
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
