using System.IO;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Common;
using Xunit;

namespace Tests.ViewModels
{
    /// <summary>
    /// The rules the clone pages rest on.
    /// </summary>
    public class CloneRulesTests
    {
        [Theory]
        [InlineData(true, true, 0)]
        [InlineData(false, true, 1)]
        [InlineData(false, false, -1)]
        public void TheSystemCloneCopiesFromTheActivePartitionElseTheSystemPartition(bool active, bool system, int expected)
        {
            DiskInfo source = new DiskInfo();
            source.Partitions.Add(new PartitionInfo { Index = 0, Boot_indicator = active });
            source.Partitions.Add(new PartitionInfo { Index = 1, Is_system_partition = system });

            ErrorCode result = PartitionManageAPI.CheckSrcPartionStyleForCloneDisk(source, new DiskInfo(), out SelectCloneDiskMsgTip tip);

            Assert.Equal(expected, tip.PartitionInfo?.Index ?? -1);
            Assert.Equal(expected < 0 ? ErrorCode.NOT_FIND_VOLUME : ErrorCode.None, result);
            Assert.Equal(ErrorCode.NOFIND_DESTDISK, PartitionManageAPI.CheckSrcPartionStyleForCloneDisk(source, null, out _));
        }

        [Fact]
        public void ADiskTakesFourPartitionsOnMbrAndTheCloneNeedsTwoDisks()
        {
            Assert.Equal(4, PartitionManageAPI.GetPartitionMaxCountEachDisk(new DiskInfo { Dpt_type = PartitionTableType.MBR }));
            Assert.Equal(128, PartitionManageAPI.GetPartitionMaxCountEachDisk(new DiskInfo { Dpt_type = PartitionTableType.GPT }));
            Assert.Equal((int)ErrorCode.ERROR_PARA, PartitionManageAPI.SetCloneDiskGUID("PhysicalDrive1", "PhysicalDrive1", out _));
            Assert.Equal(0, PartitionManageAPI.SetCloneDiskGUID("PhysicalDrive0", "PhysicalDrive1", out string guid));
            Assert.NotEmpty(guid);
        }

        [Fact]
        public void ALockedPartitionStopsTheSilentCopy()
        {
            PartitionInfo locked = new PartitionInfo { Bitlocker_status = BitLockerStatus.Locked };

            Assert.Equal(1, SilentCopy.Instance.RunState(new DiskInfo(), new DiskInfo(), locked));
        }

        [Theory]
        [InlineData(ErrorCode.None, true)]
        [InlineData(ErrorCode.USER_STOP, true)]
        [InlineData(ErrorCode.User_Cancel, true)]
        [InlineData(ErrorCode.DISKCOPY_ERR, false)]
        public void OnlyRealFailuresOfACloneAreShownAsErrors(ErrorCode errorCode, bool quiet)
        {
            Assert.Equal(quiet, CommonHelper.IsNotConvertErrorCode(errorCode));
            Assert.True(CommonHelper.IsNotConvertErrorCode(ErrorCode.CloneDiskStop));
        }

        [Fact]
        public void APartitionHoldsASystemWhenItIsTheSystemPartitionOrCarriesAWindowsVersion()
        {
            Assert.True(CommonHelper.IsOSinPartition(new[] { new PartitionInfo(), new PartitionInfo { WindowsVersion = "10.0" } }));
            Assert.True(CommonHelper.IsOSinPartition(new[] { new PartitionInfo { Is_system_partition = true } }));
            Assert.False(CommonHelper.IsOSinPartition(new[] { new PartitionInfo { Mount_point = "D" } }));
        }

        /// <summary>
        /// The record a data-disk clone leaves for its target survives a restart of the program;
        /// an empty value removes it.
        /// </summary>
        [Fact]
        public void TheCloneRecordOfATargetOutlivesTheProgram()
        {
            BindingStaticValueCollection.FilePath = Path.Combine(Directory.CreateTempSubdirectory().FullName, "CloneState.json");
            string key = ExceptionRecovery.GetFileExistenceSupperKey() + "2";

            BindingStaticValueCollection.SetValue(key, CloneDiskHandler.IncompleteRepairBootFlag);

            Assert.True(ExceptionRecovery.GetFileExistence(key));
            Assert.Contains(CloneDiskHandler.IncompleteRepairBootFlag, File.ReadAllText(BindingStaticValueCollection.FilePath));
            Assert.Equal(CloneDiskHandler.IncompleteRepairBootFlag, BindingStaticValueCollection.GetValue<string>(key));
            BindingStaticValueCollection.SetValue(key, null);
            Assert.False(ExceptionRecovery.GetFileExistence(key));
            Assert.Null(BindingStaticValueCollection.GetValue<string>(key));
        }

        /// <summary>
        /// The MBR placement of a partition clone's target: a primary, logical or extended place is
        /// part of the partition type, and the disk counts its shown primaries and extended.
        /// </summary>
        [Fact]
        public void APartitionsPlaceInTheMbrTableIsPartOfItsType()
        {
            DiskInfo disk = new DiskInfo();
            PartitionInfo logical = new PartitionInfo { Partition_type = PartitionType.Normal | PartitionType.Logical };
            disk.Partitions.Add(logical);
            disk.Partitions.Add(new PartitionInfo { Partition_type = PartitionType.Primary });
            disk.Partitions.Add(new PartitionInfo { Partition_type = PartitionType.Unallocated });

            Assert.Equal(ShortPartitionType.Logical, logical.DrivePartitionShortType);
            Assert.Equal(1, disk.DisplayPrimaryCount);

            logical.DrivePartitionShortType = ShortPartitionType.Primary;

            Assert.Equal(PartitionType.Normal | PartitionType.Primary, logical.Partition_type);
            Assert.Equal(2, disk.DisplayPrimaryCount);
            Assert.True(disk.IsHaveAllocatable);
        }
    }
}
