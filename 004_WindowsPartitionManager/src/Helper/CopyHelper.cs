using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Copies of the disks a backup stored, as the program's disks, so the copies can be changed
    /// without touching the stored ones.
    /// </summary>
    public static class CopyHelper<T> where T : PreviewDiskInfo
    {
        public static List<DiskInfo> Copy(IEnumerable<T> disks)
        {
            return disks.Select(d => new DiskInfo
            {
                Name = d.Disk_name,
                Dpt_type = d.Dpt_type,
                Total_size = d.Disk_size,
                Uuid = d.Disk_md5,
                Partitions = new ObservableCollection<PartitionInfo>((d.Parts ?? new List<PreviewPartitionInfo>()).Select(p => new PartitionInfo
                {
                    Mount_point = p.Drive_letter,
                    Disk_offset = p.Part_offset,
                    Used_size = p.Used_size,
                    Total_size = p.Part_size,
                    Free_size = p.Part_size - p.Used_size,
                    Name = p.Part_name,
                    WindowsVersion = p.Windows_version,
                    System_type = p.filesys_type,
                    Partition_type = p.Partition_type,
                    Origin_partition_type = p.Origin_partition_type
                }))
            }).ToList();
        }
    }
}
