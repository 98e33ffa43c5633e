using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The lost-partition scan of a disk, run by the repair helper, and the disk lists of the
    /// recovery: each disk as a basic or dynamic disk, with the partitions the last scan found.
    /// </summary>
    public class DiskScan
    {
        /// <summary>
        /// The disk the last scan ran on, and the volumes it found there.
        /// </summary>
        private static int lastScannedDisk = -1;
        private static readonly List<Volume> lastFoundVolumes = new List<Volume>();

        /// <summary>
        /// A volume the running scan found.
        /// </summary>
        public event Action<Volume> VolumeFound;

        /// <summary>
        /// The scan has ended, with the number of partitions it found.
        /// </summary>
        public event Action<int> Completed;

        /// <summary>
        /// The repair helper's name for a disk: its number and one more character.
        /// </summary>
        public static string ToDiskId(int diskNumber)
        {
            return diskNumber + "A";
        }

        /// <summary>
        /// Looks for lost partitions in the free space of the disk (sizeInMiB in all).
        /// </summary>
        public void ScanPartOfDisk(int diskNumber, int sizeInMiB)
        {
            Start(diskNumber, true, new ScanPartition { Start_offset = 0, Offset_length = (ulong)sizeInMiB * 1024 * 1024 }, 1);
        }

        /// <summary>
        /// Looks for lost partitions over the whole area, partitions included.
        /// </summary>
        public void ScanDisk(int diskNumber, ScanLimitArea area)
        {
            Start(diskNumber, false, new ScanPartition { Start_offset = (ulong)area.StartOffset, Offset_length = (ulong)area.Length }, 2);
        }

        private void Start(int diskNumber, bool onlyUnallocated, ScanPartition area, int scanMode)
        {
            DiskInfo disk = App.DiskInfoCollection.Disks.FirstOrDefault(d => d.Index == diskNumber);
            if (disk != null)
            {
                Repair_Impl.Instance.Analyze(disk);
            }
            lastScannedDisk = diskNumber;
            lastFoundVolumes.Clear();
            NamedPipeDiskRepair repair = NamedPipeDiskRepair.Instance;
            Action<Volume> found = volume =>
            {
                lastFoundVolumes.Add(volume);
                VolumeFound?.Invoke(volume);
            };
            Action<int> completed = null;
            completed = count =>
            {
                repair.ScanVolumeChanged -= found;
                repair.ScanCompleted -= completed;
                Completed?.Invoke(count);
            };
            repair.ScanVolumeChanged += found;
            repair.ScanCompleted += completed;
            RepairStareMethod request = new RepairStareMethod
            {
                Is_unllocated = onlyUnallocated,
                Disk_id = ToDiskId(diskNumber),
                Scan_partition = new List<ScanPartition> { area },
                Scan = scanMode
            };
            Task.Run(() => repair.Start(request));
        }

        /// <summary>
        /// The disks as the recovery works on them: a basic or dynamic copy of each, its partitions
        /// copied the same way, and on the disk last scanned the partitions found there as new ones.
        /// </summary>
        public static List<DiskInfo> UpdateDiskListWithLostParitions(IEnumerable<DiskInfo> disks)
        {
            List<DiskInfo> result = new List<DiskInfo>();
            foreach (DiskInfo disk in disks)
            {
                DiskInfo copy = disk.Is_dynamic ? DiskInfoManager.CopyAs<DynamicDiskInfo>(disk) : DiskInfoManager.CopyAs<BasicDiskInfo>(disk);
                IEnumerable<PartitionInfo> partitions = disk.Partitions.Select(p => disk.Is_dynamic ? (PartitionInfo)DiskInfoManager.CopyAs<DynamicPartitionInfo>(p) : DiskInfoManager.CopyAs<BasicPartitionInfo>(p));
                if (disk.Index == lastScannedDisk)
                {
                    partitions = partitions.Concat(lastFoundVolumes.Select(ToPartition));
                }
                copy.Partitions = new ObservableCollection<PartitionInfo>(partitions);
                result.Add(copy);
            }
            return result;
        }

        /// <summary>
        /// The disks marked against those the recovery had: a disk it did not have is new, a disk it
        /// had that is gone is added back as deleted.
        /// </summary>
        public static List<DiskInfo> GetChangedDiskListWithPartitions(List<DiskInfo> disks)
        {
            List<DiskInfo> known = BackToMainInfo.AllDiskInfos;
            foreach (DiskInfo disk in disks)
            {
                disk.IfNew = known.Count > 0 && !known.Any(k => k.Index == disk.Index);
            }
            foreach (DiskInfo gone in known.Where(k => !disks.Any(d => d.Index == k.Index)).ToList())
            {
                gone.IfDeleted = true;
                disks.Add(gone);
            }
            return disks;
        }

        /// <summary>
        /// The partition a found volume makes up.
        /// </summary>
        public static BasicPartitionInfo ToPartition(Volume volume)
        {
            return new BasicPartitionInfo
            {
                Name = volume.Name,
                Disk_offset = (long)volume.Disk_offset,
                Actual_size = (long)volume.Total_size,
                Total_size = volume.Total_size,
                Free_size = volume.Free_size,
                ValidDataSize = (long)volume.Total_size,
                System_type = volume.Filesystem_type,
                Bitlocker_status = volume.Bitlocker_status,
                BelongStr = volume.Name,
                IfNew = true,
                PartitionInfoType = volume.Filesystem_type == FileSystemType.NTFS ? PartitionInfoType.NTFS_PARTITION : PartitionInfoType.UNKNOWN_PARTITION,
                Extent = new Extent(false, false)
            };
        }
    }
}
