using System.Linq;
using WindowsPartitionManager.Models;
using Xunit;

namespace Tests.Models
{
    public class DiskInfoTests
    {
        private static PartitionInfo Part(int index, long offset, double size, PartitionType type = PartitionType.Primary)
        {
            return new PartitionInfo { Index = index, Disk_offset = offset, Total_size = size, Partition_type = type, Device_id = @"\\?\Volume{" + index + @"}\" };
        }

        [Fact]
        public void SelectDeepCopyOrdersPartitionsAndMeasuresTheGaps()
        {
            DiskInfo disk = new DiskInfo { Total_size = 10000 };
            disk.Partitions.Add(Part(2, 6144, 2000));
            disk.Partitions.Add(Part(1, 1024, 4096));
            disk.Partitions.Add(Part(3, 8144, 1856, PartitionType.Unallocated));

            DiskInfo copy = disk.SelectDeepCopy();

            Assert.Equal(new[] { 1, 2 }, copy.Partitions.Select(e => e.Index));
            Assert.Equal(4096, copy.Partitions[0].Usable_Size);
            Assert.Equal(1024, copy.Partitions[1].Usable_Size);
            Assert.Equal(1856, copy.Partitions[1].LastUsedSize);
            Assert.Equal(3, disk.Partitions.Count);
        }
    }
}
