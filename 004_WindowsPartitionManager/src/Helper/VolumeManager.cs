using System;
using System.Collections.Generic;
using System.Linq;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.ViewModels;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The volumes the lost-partition scan found, set against the partitions the disk has now.
    /// </summary>
    public static class VolumeManager
    {
        /// <summary>
        /// Adds the GUIDs the list does not hold yet.
        /// </summary>
        public static void TransRecoveryVolumeList(List<string> convertPartitions, List<Guid> guids)
        {
            convertPartitions.AddRange(guids.Select(g => g.ToString()).Where(g => !convertPartitions.Contains(g)).Distinct().ToList());
        }

        /// <summary>
        /// The disk as the recovery leaves it: the partitions with the free space between them as
        /// unallocated partitions; a partition whose file system cannot be read is noted as bad.
        /// </summary>
        public static IEnumerable<DiskInfo> CheckIfBadOrUnAllocated(IEnumerable<PartitionInfo> partitions, DiskInfo disk)
        {
            DiskInfo copy = DiskInfoManager.CopyAs<DiskInfo>(disk);
            DiskInfoManager.CalculationOfDiskParitioning(disk, partitions.Where(p => !(p is UnallocatedPartitionInfoBase) && !p.IfDeleted).ToList(), out List<PartitionInfo> layout);
            foreach (PartitionInfo partition in layout.Where(p => !(p is UnallocatedPartitionInfoBase) && p.System_type == FileSystemType.Unknown))
            {
                partition.Annotation = DynamicSet.FindText("BadPartition");
            }
            copy.Partitions = new System.Collections.ObjectModel.ObservableCollection<PartitionInfo>(layout);
            return new[] { copy };
        }

        /// <summary>
        /// The volume with the partitions of the chosen disk it overlaps, which its recovery replaces.
        /// </summary>
        public static Volume TransVolume(FindOrRecoveryPartitionVM vm, Volume volume)
        {
            volume.ConvertPartitions = vm.SelectedDiskInfo?.Partitions.Where(p => !(p is UnallocatedPartitionInfoBase) && FindOrRecoveryPartitionVM.IsIntersectionWith(p, volume)).ToList()
                ?? new List<PartitionInfo>();
            volume.IsIntersectedPartiton = volume.ConvertPartitions.Count > 0;
            return volume;
        }

        /// <summary>
        /// The partition with the partitions of the chosen disk it overlaps.
        /// </summary>
        public static PartitionInfo TransPartition(FindOrRecoveryPartitionVM vm, PartitionInfo partition)
        {
            Volume volume = new Volume { Disk_offset = (ulong)partition.Disk_offset, AssociatedPartitions = new List<PartitionInfo> { partition } };
            partition.ConvertPartitions = TransVolume(vm, volume).ConvertPartitions;
            return partition;
        }

        /// <summary>
        /// The found volumes the recovery does not recommend, and those it does.
        /// </summary>
        public static Tuple<List<Volume>, List<Volume>> GetScanRecommend(FindOrRecoveryPartitionVM vm)
        {
            return Tuple.Create(vm.ScanVolumeResult.Where(v => !v.IsRecommend).ToList(), vm.ScanVolumeResult.Where(v => v.IsRecommend).ToList());
        }

        /// <summary>
        /// A partition of a dynamic disk comes back as a basic one.
        /// </summary>
        public static bool CheckIfDynamicToBasic(PartitionInfo partition)
        {
            return partition is DynamicPartitionInfo;
        }
    }
}
