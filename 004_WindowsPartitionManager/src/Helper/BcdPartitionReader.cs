using System.Collections.Generic;
using System.Linq;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Reads the boot partitions of the system disk, as many as the boot configuration names.
    /// </summary>
    public class BcdPartitionReader
    {
        public BcdPartitionReader(uint count)
        {
            DiskInfo systemDisk = App.DiskInfoCollection.Disks.FirstOrDefault(d => d.Is_system_disk);
            Partitions = systemDisk == null
                ? new List<PartitionInfo>()
                : Partition.GetBcdInfo(systemDisk.Index).Values.Take((int)count).ToList();
        }

        public List<PartitionInfo> Partitions { get; }
    }
}
