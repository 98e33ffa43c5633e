using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using WindowsPartitionManager.Models;
using Xunit;

namespace Tests.Models
{
    public class DiskInfoTests
    {
        private static PartitionInfo Part(int index, long offset, double size, PartitionType type = PartitionType.Primary, string device = null)
        {
            return new PartitionInfo { Index = index, Disk_offset = offset, Total_size = size, Partition_type = type, Device_id = device ?? @"\\?\Harddisk0Partition" + index };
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

        [Fact]
        public void CopiesShareOrDropThePartitionDetails()
        {
            DiskInfo disk = new DiskInfo { Index = 3, Partition_count = 9, Is_support_trim = true };
            PartitionInfo part = Part(1, 1024, 4096);
            part.Name = "Data";
            disk.Partitions.Add(part);

            DiskInfo deep = disk.DeepCopy();
            Assert.Same(part, deep.Partitions.Single());
            Assert.Equal(1, deep.Partition_count);
            Assert.True(deep.Is_support_trim);

            PartitionInfo layout = disk.CopyWithoutVolume().Partitions.Single();
            Assert.NotSame(part, layout);
            Assert.Equal((1, 1024L, 4096d), (layout.Index, layout.Disk_offset, layout.Total_size));
            Assert.Null(layout.Name);
        }

        [Fact]
        public void TheFreeEditionCannotAdjustVolumesAndNobodyAdjustsSystemPartitions()
        {
            Assert.True(DiskInfo.IsSupportAdjust(Part(1, 0, 1, device: @"\\?\Harddisk0Partition1")));
            Assert.False(DiskInfo.IsSupportAdjust(Part(1, 0, 1, device: @"\\?\Volume{0d3f}\")));
            Assert.False(DiskInfo.IsSupportAdjust(Part(1, 0, 1, PartitionType.System)));

            Assert.True(DiskInfo.IsSupportAdjust(new DiskInfo(), out PartitionInfo none));
            Assert.Null(none);
            DiskInfo onlyFree = new DiskInfo();
            onlyFree.Partitions.Add(Part(1, 0, 1, PartitionType.Unallocated));
            Assert.False(DiskInfo.IsSupportAdjust(onlyFree, out none));
        }

        [Fact]
        public void UnallocatedCopyTakesTheDiskPathAndAReadableSize()
        {
            PartitionInfo part = Part(4, 0, 1610612736);
            part.OwerDisk = new DiskInfo { Device_id = @"\\.\PhysicalDrive1" };
            part.System_type = FileSystemType.NTFS;
            part.Bitlocker_status = BitLockerStatus.Locked;

            PartitionInfo free = part.DeepCopyAsUnallocated();

            Assert.Equal(PartitionType.Unallocated, free.Partition_type);
            Assert.Equal(FileSystemType.UnKnown, free.System_type);
            Assert.Equal("Unallocated, 1.50GB", free.Name);
            Assert.Equal(@"\\.\PhysicalDrive1", free.Device_id);
            Assert.Equal(-1, free.NativePartitionIndex);
            Assert.True(part.IsBitLocker && part.HasBitLocker);
        }

        [Fact]
        public void PipeMessagesRoundTripAsTheirAttributesDeclare()
        {
            DiskInfo disk = new DiskInfo { Index = 2, Total_size = 500107862016, Dpt_type = PartitionTableType.GPT };
            disk.Partitions.Add(Part(1, 1048576, 104857600, PartitionType.EFI));
            disk.Partitions[0].System_type = FileSystemType.FAT32;
            MemoryStream stream = new MemoryStream();
            ProtoBuf.Serializer.Serialize(stream, disk);
            stream.Position = 0;
            DiskInfo back = ProtoBuf.Serializer.Deserialize<DiskInfo>(stream);
            Assert.Equal((2, 500107862016L, PartitionTableType.GPT), (back.Index, back.Total_size, back.Dpt_type));
            PartitionInfo part = back.Partitions.Single();
            Assert.Equal((PartitionType.EFI, FileSystemType.FAT32, 1048576L), (part.Partition_type, part.System_type, part.Disk_offset));

            string json = Newtonsoft.Json.JsonConvert.SerializeObject(new WinToGoInstallPipMsgSendInfo { Device_num = 1, Image_path = @"D:\win.iso" });
            Assert.Equal(1, (int)JObject.Parse(json)["wim_index"]);
            Assert.Equal(@"D:\win.iso", Newtonsoft.Json.JsonConvert.DeserializeObject<WinToGoInstallPipMsgSendInfo>(json).Image_path);
        }
    }
}
