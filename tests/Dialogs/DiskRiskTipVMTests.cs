using WindowsPartitionManager.Dialogs;
using WindowsPartitionManager.Models;
using Xunit;

namespace Tests.Dialogs
{
    public class DiskRiskTipVMTests
    {
        private static DiskInfo Disk(int partitions, long size = 1L << 40, int index = 0, PartitionType type = PartitionType.Logical)
        {
            DiskInfo disk = new DiskInfo { Index = index, Total_size = size };
            for (int i = 0; i < partitions; i++)
                disk.Partitions.Add(new PartitionInfo { Index = i, Partition_type = type });
            return disk;
        }

        private static DiskRiskTipVM Tip(DiskInfo source, DiskInfo target)
        {
            DiskRiskTipVM vm = new DiskRiskTipVM { SourceDisk = source, TargetDisk = target, ViewType = DiskRiskTipViewType.EmptyDiskToMigrate };
            vm.CloseRequested += (s, e) => Assert.False(((DiskRiskTipVM)s).DialogResult);
            return vm;
        }

        [Theory]
        [InlineData(1, 0, PartitionType.Logical, 1L << 40, DiskRiskTipViewType.MigrateOS)]
        [InlineData(3, 0, PartitionType.Logical, 1L << 40, DiskRiskTipViewType.IsOk)]
        [InlineData(3, 0, PartitionType.Logical, 3L << 40, DiskRiskTipViewType.MoreNumberIsOk)]
        [InlineData(1, 30, PartitionType.Logical, 1L << 40, DiskRiskTipViewType.IsOk)]
        public void WithoutALicenceMigratingASystemDiskIsHeldToTheTrialLimits(int partitions, int index, PartitionType type, long targetSize, DiskRiskTipViewType expected)
        {
            DiskRiskTipVM vm = Tip(Disk(partitions, index: index, type: type), Disk(0, targetSize));

            vm.ExecuteMigrateOS.Execute();

            Assert.Equal(expected, vm.ViewType);
            Assert.False(vm.DialogResult);
        }

        [Fact]
        public void ACloseByTheWindowFrameCountsAsTheCloseButton()
        {
            DiskRiskTipVM chosen = Tip(Disk(1), Disk(0));
            chosen.ExecuteDiskToClone.Execute();
            chosen.OnClosingAsync().Wait();
            Assert.Equal(DiskRiskTipViewType.DiskToClone, chosen.ViewType);

            DiskRiskTipVM framed = Tip(Disk(1), Disk(0));
            framed.OnClosingAsync().Wait();
            Assert.Equal(DiskRiskTipViewType.None, framed.ViewType);
            Assert.False(framed.DialogResult);
        }
    }
}
