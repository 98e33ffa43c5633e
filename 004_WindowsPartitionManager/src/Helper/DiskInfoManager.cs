using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Copies and lays out the disks of the lost-partition recovery.
    /// </summary>
    public static class DiskInfoManager
    {
        /// <summary>
        /// A copy of the object as the type: every property the type shares with it that can be
        /// written.
        /// </summary>
        public static object CopyAs(object source, Type type)
        {
            object copy = Activator.CreateInstance(type);
            foreach (PropertyInfo property in source.GetType().GetProperties().Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && p.DeclaringType.IsAssignableFrom(type)))
            {
                property.SetValue(copy, property.GetValue(source));
            }
            return copy;
        }

        public static T CopyAs<T>(object source)
        {
            return (T)CopyAs(source, typeof(T));
        }

        /// <summary>
        /// Copies of the disks, each with its own copies of the partitions.
        /// </summary>
        public static List<DiskInfo> CloneDiskInfos(List<DiskInfo> disks)
        {
            return disks.Select(CloneDiskInfo).ToList();
        }

        private static DiskInfo CloneDiskInfo(DiskInfo disk)
        {
            DiskInfo copy = (DiskInfo)CopyAs(disk, disk.GetType());
            copy.Partitions = new ObservableCollection<PartitionInfo>(disk.Partitions.Select(p => (PartitionInfo)CopyAs(p, p.GetType())));
            return copy;
        }

        /// <summary>
        /// The disks before and after the recovery as one JSON text.
        /// </summary>
        public static string SetDiskInfoToJson(List<DiskInfo> oldDisks, List<DiskInfo> newDisks)
        {
            return JsonConvert.SerializeObject(new { OldDiskInfos = oldDisks, NewDiskInfos = newDisks }, new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
        }

        /// <summary>
        /// The disk the recovery works on, which the collection holds first, as a copy to lay out.
        /// </summary>
        public static DiskInfo TransDiskInfos(ObservableCollection<DiskInfo> disks)
        {
            return CloneDiskInfo(disks.First());
        }

        public static IEnumerable<PartitionInfo> GetAllPartitionInfoOfDisk(DiskInfo disk)
        {
            return disk.AllPartitions;
        }

        /// <summary>
        /// Puts the partitions into the disk in place of those they overlap; partitions of a volume
        /// that spans several are marked as extended.
        /// </summary>
        public static void UpdateParitionInfo(DiskInfo disk, List<PartitionInfo> partitions, bool isSpanned)
        {
            foreach (PartitionInfo partition in partitions)
            {
                foreach (PartitionInfo overlapped in disk.Partitions.Where(p => p.Disk_offset < partition.Disk_offset + partition.Actual_size && partition.Disk_offset < p.Disk_offset + p.Actual_size).ToList())
                {
                    disk.Partitions.Remove(overlapped);
                }
                partition.IfNew = true;
                partition.ExtendType = isSpanned ? 2 : partition.ExtendType;
                disk.Partitions.Add(partition);
            }
        }

        /// <summary>
        /// The layout of the disk with these partitions: them in start order, with the free space
        /// between them as unallocated partitions.
        /// </summary>
        public static void CalculationOfDiskParitioning(DiskInfo disk, List<PartitionInfo> partitions, out List<PartitionInfo> result)
        {
            result = new List<PartitionInfo>();
            long position = disk.Usable_start_offset;
            foreach (PartitionInfo partition in partitions.OrderBy(p => p.Disk_offset))
            {
                if (partition.Disk_offset > position)
                {
                    result.Add(Unallocated(position, partition.Disk_offset));
                }
                result.Add(partition);
                position = System.Math.Max(position, partition.Disk_offset + partition.Actual_size);
            }
            if (disk.Usable_end_offset > position)
            {
                result.Add(Unallocated(position, disk.Usable_end_offset));
            }
        }

        public static UnallocatedPartitionInfoBase Unallocated(long start, long end)
        {
            return new UnallocatedPartitionInfoBase
            {
                Disk_offset = start,
                Actual_size = end - start,
                Total_size = end - start,
                Partition_type = PartitionType.UNALLOCATED_PARTITION,
                PartitionInfoType = PartitionInfoType.UNKNOWN_PARTITION,
                Extent = new Extent(false, false)
            };
        }
    }
}
