using System.Collections.Generic;
using System.IO;
using System.Linq;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.ViewModels;
using Xunit;

namespace Tests.ViewModels
{
    /// <summary>
    /// The rules the partition manager's page rests on: the disk and partition it works on, the
    /// operation menu and the queue the delete-all fills. One class, since they share the page's
    /// state.
    /// </summary>
    public class PartitionManagerSingleTaskRulesTests
    {
        private static PartitionInfo Part(string id, long offset, double size, FileSystemType fs = FileSystemType.NTFS, PartitionType type = PartitionType.Primary)
        {
            return new PartitionInfo { Uuid = id, Disk_offset = offset, Total_size = size, System_type = fs, Partition_type = type };
        }

        private static DiskInfo Disk(PartitionTableType table, params PartitionInfo[] partitions)
        {
            DiskInfo disk = new DiskInfo { Index = 1, Device_id = @"\\.\PhysicalDrive1", Dpt_type = table, Sector_size = 512, Total_size = 1L << 30 };
            foreach (PartitionInfo partition in partitions)
            {
                disk.Partitions.Add(partition);
            }
            return disk;
        }

        [Fact]
        public void TheSelectedPartitionTakesTheFreeSpaceAroundIt()
        {
            PartitionInfo before = Part("free1", 1048576, 1000, FileSystemType.UnKnown, PartitionType.Unallocated);
            PartitionInfo data = Part("data", 2097152, 4000);
            PartitionInfo after = Part("free2", 4194304, 2000, FileSystemType.UnKnown, PartitionType.Unallocated);
            GlobalVariable.CurrentDisk = Disk(PartitionTableType.GPT, after, data, before);
            GlobalVariable.CurrentSelectedPartition = data;

            PartitionInfo merged = MergeDataInfo.MergTwoPartData(GlobalVariable.CurrentDisk, data, GlobalVariable.CurrentChoosePartFreeInfo, GlobalVariable.CurrentChooseNextPartFreeInfo);

            Assert.Equal((1000d, 2000d, "data"), (merged.FrontSize, merged.BackSize, merged.Uuid));
            Assert.NotSame(data, merged);
            GlobalVariable.CurrentSelectedPartition = before;
            Assert.Null(GlobalVariable.CurrentChoosePartFreeInfo);
            Assert.Null(GlobalVariable.CurrentChooseNextPartFreeInfo);
            Assert.Null(MergeDataInfo.MergTwoPartData(GlobalVariable.CurrentDisk, Part("other", 0, 1), null, null));
        }

        [Fact]
        public void TheDiskTellsItsKindAlignmentLockAndConversion()
        {
            DiskInfo disk = Disk(PartitionTableType.GPT, Part("a", 1048576, 1), Part("b", 1049088, 1), Part("c", 2048, 1, FileSystemType.Unallocated));
            disk.Partitions[0].Bitlocker_status = BitLockerStatus.UNLOCK;
            Assert.True(disk.IsDataDisk);
            Assert.Equal((1, 4096L), (disk.AlignmentSize, disk.AlignmentSizeInByte));
            Assert.Equal(BitLockerStatus.UNLOCK, disk.BitLockerLockStatus);
            disk.Partitions[1].Bitlocker_status = BitLockerStatus.Locked;
            Assert.Equal(BitLockerStatus.Locked, disk.BitLockerLockStatus);
            Assert.Equal(2097152L, disk.AllowMaximumLBA);
            Assert.False(disk.IsStorageSpacesDisk());
            disk.Name = "Microsoft Storage Space Device";
            Assert.True(disk.IsStorageSpacesDisk());

            ChartWrapper toMbr = Disk(PartitionTableType.GPT, Enumerable.Range(0, 5).Select(i => Part("p" + i, i * 4096L, 1)).ToArray()).CurDiskIO.Measure();
            Assert.Equal((true, ConversionType.Convert_GPT_2_MBR_4_Params, 5, false), (toMbr.HasTableToConvert, toMbr.Conversion, toMbr.Params, toMbr.DiskIsEmpty));
            ChartWrapper toGpt = Disk(PartitionTableType.MBR, Part("l", 4096, 1, type: PartitionType.Logical), Part("p", 8192, 1)).CurDiskIO.Measure();
            Assert.Equal((ConversionType.Convert_MBR_2_GPT_4_Params, 1), (toGpt.Conversion, toGpt.Params));
            ChartWrapper empty = Disk(PartitionTableType.MBR).CurDiskIO.Measure();
            Assert.Equal((ConversionType.Convert_MBR_2_GPT, true), (empty.Conversion, empty.DiskIsEmpty));
            Assert.False(Disk(PartitionTableType.RAW).CurDiskIO.Measure().HasTableToConvert);
        }

        [Fact]
        public void TheOperationMenuNamesItsOperationsAndSortsThem()
        {
            Assert.Equal(PartitionOperationType.FormatPartition, "FormatPartition".ToEnum(PartitionOperationType.None));
            Assert.Equal(PartitionOperationType.PartEdit, "exFAT".ToEnum(PartitionOperationType.PartEdit));
            Assert.Equal(PartitionOperationType.None, ((string)null).ToEnum(PartitionOperationType.None));
            Assert.True(PartitionOperationType.CreatePartition.CreatesPartition());
            Assert.False(PartitionOperationType.PartitionCloneWithoutCreatePartition.CreatesPartition());
            Assert.True(PartitionOperationType.ConvertingDiskTypeToMBR.WorksOnWholeDisk());
            Assert.True(PartitionOperationType.MergeUnallocated.ResizesPartition());
            Assert.False(PartitionOperationType.None.IsChosen());
            Assert.True(PartitionOperationType.PartDelete.IsOneOf(PartitionOperationType.PartEdit, PartitionOperationType.PartDelete));
            Assert.Equal("GPT", PartitionTableType.GPT.GetDescription());
        }

        [Fact]
        public void DeleteAllQueuesOneDeleteAPartitionAndTheQueueLetsThemGo()
        {
            PartitionInfo first = Part("first", 1048576, 4000);
            PartitionInfo second = Part("second", 8388608, 4000);
            GlobalVariable.CurrentDisk = Disk(PartitionTableType.GPT, first, second);
            SortApi.RemovePondingOperate(GlobalVariable.ApplyPartitionOperateData.ToList(), null);

            GlobalVariable.AddApplyPartitionOperate(OperateType.DeletePart, "delete all", "first");
            GlobalVariable.AddApplyPartitionOperate(OperateType.DeletePart, "delete all", "second");
            List<PartitionOperation> queued = GlobalVariable.ApplyPartitionOperateData.ToList();
            Assert.Equal(new[] { "first", "second" }, queued.Select(op => op.PartitionID));
            Assert.All(queued, op => Assert.Equal((PartitionOperationType.PartDelete, 1, "delete all"), (op.Type, op.IndexID, op.OperationDisplayDetailInfo)));
            Assert.Same(second, queued[1].Partition);

            Assert.False(SortApi.CompleteStoreCurrentApplyPartitionOperateDate(op => op.PartitionID == "none"));
            try
            {
                Assert.True(SortApi.CompleteStoreCurrentApplyPartitionOperateDate(op => op.PartitionID == "second"));
                Assert.Contains("\"second\"", File.ReadAllText(SortApi.StoreFile));
            }
            finally
            {
                File.Delete(SortApi.StoreFile);
            }

            List<string> removed = new List<string>();
            SortApi.RemovePondingOperate(queued, op => removed.Add(op.PartitionID));
            Assert.Equal(new[] { "first", "second" }, removed);
            Assert.Empty(GlobalVariable.ApplyPartitionOperateData);
        }
    }
}
