using System;
using System.IO;
using System.Linq;
using WindowsPartitionManager.Dialogs.DiskHealthSeriesDialogs;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Managers;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Models.DiskBadSectorScanDatas;
using WindowsPartitionManager.Models.DiskHealthTestHistoryDatas;
using Xunit;

namespace Tests.Dialogs
{
    /// <summary>
    /// The disk health history in disk_health.db of the working directory, so each test runs in a
    /// fresh temporary folder.
    /// </summary>
    [Collection("WorkingDirectory")]
    public class DiskHealthHistoryTests : IDisposable
    {
        private readonly string previous = Environment.CurrentDirectory;
        private readonly string folder = Directory.CreateTempSubdirectory("history").FullName;

        public DiskHealthHistoryTests()
        {
            Environment.CurrentDirectory = folder;
            SqliteDiskHealthDataBaseManager.Instance.InitializeDatabase();
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = previous;
            Directory.Delete(folder, true);
        }

        private static BadSectorScanPartDataModel Part(int disk, int partition, int minutes)
        {
            return new BadSectorScanPartDataModel(disk, "D:", partition, "Data", 2048, 512, 4096)
            {
                DiskName = "Disk " + disk,
                ScanTime = new DateTime(2024, 5, 1, 12, 0, 0).AddMinutes(minutes)
            };
        }

        private static BadSectorScanBlockInfo Block(long sectors, long ms, long error = 0, string repair = null)
        {
            return new BadSectorScanBlockInfo { SectorCount = sectors, TimeMS = ms, Last_error = error, RepairStatus = repair };
        }

        [Fact]
        public void SavingTheLimitKeepsOnlyThatManyRecordsOfItsKind()
        {
            for (int i = 0; i < 4; i++)
            {
                Assert.True(BadSectorScanPartDataHelper.InsertDiskBadSectorScanPartData(Part(1, i + 1, i)));
            }
            var vm = new HistoryDataMaxSaveSettingVM(10, HealthDataType.BadSectorScanData);
            bool? saved = null;
            vm.CloseRequested += (s, e) => saved = e;

            vm.MaxSaveCountText = "0";
            Assert.False(vm.CanSaveData);
            vm.MaxSaveCountText = "2 records";
            Assert.Equal("2", vm.MaxSaveCountText);
            Assert.True(vm.CanSaveData);
            vm.ExcuteSaveMaxCountCommand.Execute();

            Assert.True(saved);
            Assert.Equal(2, SqliteDiskHealthDataBaseManager.Instance.GetRecordData(HealthDataType.BadSectorScanData));
            Assert.Equal(new[] { 4, 3 }, BadSectorScanPartDataHelper.SelectBadSectorScanHistoryData().Select(e => e.PartData.PartitionNumber));
            Assert.Equal(0, SqliteDiskHealthDataBaseManager.Instance.GetRecordData(HealthDataType.HealthTestData));

            vm.ExcuteCloseWindowCommand.Execute();
            Assert.False(saved);
        }

        [Fact]
        public void ScannedBlocksAreCountedIntoTheirArea()
        {
            var part = Part(1, 1, 0);
            part.AddBlock(Block(128, 4), 512);
            part.AddBlock(Block(8, 40, 23, "repaired"), 512);
            part.AddBlock(Block(8, 20, 23), 512);

            Assert.Equal(4096UL, part.SectorSize);
            Assert.Equal(4096L * 512, part.Size);
            Assert.Equal(144UL * 512, part.BytesRead);
            Assert.Equal(16UL * 512, part.BytesChecked);
            Assert.Equal(8UL * 512, part.BytesRepaired);
            Assert.Equal(16, part.BadSector_Count);
            Assert.Equal(64, part.MSecondRead);
            Assert.Equal(40, part.MSecondRepairRead);
            Assert.Equal((4.0, 40.0, 3), (part.MinReadMill, part.MaxReadMill, part.PassCount));
        }

        [Fact]
        public void AScanBecomesOneRecordAnAreaStoredOnce()
        {
            var read = Part(1, 1, 0);
            read.AddBlock(Block(64, 8), 512);
            var second = Part(1, 2, 0);
            second.AddBlock(Block(32, 8, 5), 512);
            var records = PartitionRawDataHelper.GetBadSectorScanHistoryData(new[] { read, Part(1, 3, 0), second },
                out double speed, out ulong bytesRead, out ulong bytesChecked, out _, out long msRead, out _);

            Assert.Equal(new[] { 1, 2 }, records.Select(e => e.PartData.PartitionNumber));
            Assert.True(records[1].HistoryID > records[0].HistoryID);
            Assert.Equal((96UL * 512, 32UL * 512, 16L), (bytesRead, bytesChecked, msRead));
            Assert.Equal(64 * 512 / 8.0 + 32 * 512 / 8.0, speed);

            var cache = new BadSectorScanHistoryCache();
            Assert.True(cache.BadSectorScanHistoryMaxIDRow_Execute(records[0]));
            Assert.True(cache.BadSectorScanHistoryMaxIDRow_Execute(records[1]));
            Assert.False(cache.BadSectorScanHistoryMaxIDRow_Execute(records[0]));
        }

        [Fact]
        public void AnAreaIsFoundUpdatedAndDeletedByItsPartition()
        {
            var first = Part(2, 1, 0);
            first.BadSectorScanDiskInfoID = "scan-a";
            BadSectorScanPartDataHelper.InsertDiskBadSectorScanPartData(first);
            var other = Part(3, 1, 1);
            other.BadSectorScanDiskInfoID = "scan-b";
            BadSectorScanPartDataHelper.InsertDiskBadSectorScanPartData(other);

            var stored = BadSectorScanPartDataHelper.SelectDiskBadSectorScanPartDataByPartition(new PartitionInfo { Index = 1, OwerDisk = new DiskInfo { Index = 2 } });
            Assert.Equal("Disk 2", stored.DiskName);
            stored.BadSector_Count = 7;
            Assert.True(BadSectorScanPartDataHelper.UpdateDiskBadSectorScanPartData(stored));
            var updated = BadSectorScanPartDataHelper.SelectDiskBadSectorScanPartDataByDisk(2, 1);
            Assert.Equal(7, updated.BadSector_Count);
            Assert.NotEqual(stored.Id, updated.Id);
            Assert.Null(BadSectorScanPartDataHelper.SelectDiskBadSectorScanPartDataByDisk(2, 9));

            var newest = BadSectorScanDiskInfoHelper.Instance.StartReq(m => m.SelectByTime(), "").Data;
            Assert.Equal(("scan-b", 3), (newest.Data_Id, newest.DiskID));
            BadSectorScanDiskInfoHelper.Instance.StartReq(m => m.DeleteByDiskID("scan-b"), "");
            Assert.Equal(2, BadSectorScanPartDataHelper.SelectBadSectorScanHistoryData().Single().PartData.DiskNumber);
        }

        [Fact]
        public void DeletingOneRecordRemovesItFromTheDatabaseAndKeepsTheOthers()
        {
            BadSectorScanPartDataHelper.InsertDiskBadSectorScanPartData(Part(4, 1, 0));
            BadSectorScanPartDataHelper.InsertDiskBadSectorScanPartData(Part(4, 2, 1));
            long id = BadSectorScanPartDataHelper.SelectDiskBadSectorScanPartDataByDisk(4, 1).Id;

            Assert.True(BadSectorScanPartDataHelper.DeleteBadSectorScanHistoryData(BadSectorScanPartDataHelper.SelectBadSectorScanPartDataById(id)));
            Assert.Null(BadSectorScanPartDataHelper.SelectBadSectorScanPartDataById(id));
            Assert.Equal(2, BadSectorScanPartDataHelper.SelectBadSectorScanHistoryData().Single().PartData.PartitionNumber);
        }

        [Fact]
        public void HealthHistoryOfOneDiskIsGroupedByNumberModelAndSerial()
        {
            var a = new DiskHealthTestDiskInfoGroupModel { IndexOnPhysical = 1, Model = "SSD", LabelName = "S1", ModelId = 4 };
            var b = new DiskHealthTestDiskInfoGroupModel { IndexOnPhysical = 1, Model = "SSD", LabelName = "S1", HardwareTemperature = 40 };
            Assert.Equal(a, b);
            Assert.Equal(a.GetHashCode(), b.GetHashCode());
            Assert.NotEqual(a, new DiskHealthTestDiskInfoGroupModel { IndexOnPhysical = 2, Model = "SSD", LabelName = "S1" });
        }
    }
}
