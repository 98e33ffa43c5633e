using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The disks as the data-disk clone sees them, and the disks and partitions its clone works on.
    /// </summary>
    public class DiskDataService
    {
        public static DiskDataService Instance { get; } = new DiskDataService();

        public List<DiskInfo> DiskCollection => DataBaseHelper.GetInfos<DiskInfo>(d => true);

        public IEnumerable<DiskInfo> DynamicDisk => DiskCollection.Where(d => d.Is_dynamic);

        public DiskInfo CloneOperatingSourceDisk { get; set; }

        public DiskInfo CloneOperatingTargetDisk { get; set; }

        public BasicInfo BasicInfo { get; set; }

        public DiskCloneOperateType CloneOperateType { get; set; }

        public PartitionInfo OperatingPartition { get; set; }

        public List<PartitionInfo> OperatingPartitions { get; set; }

        /// <summary>
        /// The letter of the drive Windows runs from.
        /// </summary>
        public string GetSystemDiskLetter()
        {
            return Path.GetPathRoot(Environment.SystemDirectory)?.TrimEnd('\\', ':');
        }

        /// <summary>
        /// The letters from D on that no drive uses and that are not excepted.
        /// </summary>
        public List<string> GetAllocablePartitionLetter(List<string> exceptLetters)
        {
            return Enumerable.Range('D', 'Z' - 'D' + 1).Select(c => ((char)c).ToString())
                .Except(GlobalDataHelper.UseLetterInfo.UsedLetter).Except(exceptLetters.Where(e => e != null)).ToList();
        }

        public IEnumerable<PartitionInfo> GetDiskPartitionsByDiskNo(string diskNo)
        {
            return DiskCollection.Where(d => d.Column1Text == diskNo).SelectMany(d => d.Partitions);
        }
    }

    public class DiskPanelService
    {
        public static DiskPanelService Instance { get; } = new DiskPanelService();

        public string GetSystemDiskLetter()
        {
            return DiskDataService.Instance.GetSystemDiskLetter();
        }

        /// <summary>
        /// The letter of the system partition (the one the computer starts from), if it has one.
        /// </summary>
        public string GetSystemPartitionLetter()
        {
            return DiskDataService.Instance.DiskCollection.SelectMany(d => d.Partitions)
                .FirstOrDefault(p => p.Is_system_partition && !p.IsHidden)?.Mount_point;
        }
    }
}
