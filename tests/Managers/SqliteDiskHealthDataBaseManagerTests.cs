using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using WindowsPartitionManager.Managers;
using WindowsPartitionManager.Models.DiskBadSectorScanDatas;
using WindowsPartitionManager.Models.DiskHealthTestHistoryDatas;
using Xunit;

namespace Tests.Managers
{
    /// <summary>
    /// The manager keeps disk_health.db in the working directory, so each test runs in a fresh
    /// temporary folder.
    /// </summary>
    [Collection("WorkingDirectory")]
    public class SqliteDiskHealthDataBaseManagerTests : IDisposable
    {
        private readonly string previous = Environment.CurrentDirectory;
        private readonly string folder = Directory.CreateTempSubdirectory("health").FullName;
        private readonly SqliteDiskHealthDataBaseManager manager;

        public SqliteDiskHealthDataBaseManagerTests()
        {
            Environment.CurrentDirectory = folder;
            manager = new SqliteDiskHealthDataBaseManager();
            manager.InitializeDatabase();
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = previous;
            Directory.Delete(folder, true);
        }

        private static DiskBadSectorScanHistoryDataModel Scan(string serial, int minutes)
        {
            return new DiskBadSectorScanHistoryDataModel
            {
                DiskModelName = "Disk " + serial,
                SerialNumber = serial,
                Capacity = "512 GB",
                TotalBytes = 512L << 30,
                ScanInterval = 64,
                Total_Count = 3,
                SuccessAsPercent = 99.5,
                BadSectorPartsJson = "[{}]",
                Scan_Time = new DateTime(2024, 5, 1, 12, 0, 0, DateTimeKind.Utc).AddMinutes(minutes)
            };
        }

        [Fact]
        public void BadSectorHistoryIsStoredReadNewestFirstAndTrimmedToTheMaximum()
        {
            Assert.True(File.Exists(Path.Combine(folder, "disk_health.db")));
            Assert.True(manager.AddBadSectorHistoryData(Scan("A", 0)));
            Assert.True(manager.AddBadSectorHistoryData(Scan("B", 2)));
            Assert.True(manager.AddBadSectorHistoryData(Scan("C", 1)));

            var rows = manager.GetBadSectorHistoryData(10);
            Assert.Equal(new[] { "B", "C", "A" }, rows.Select(e => e.SerialNumber));
            Assert.Equal(Scan("B", 2).Scan_Time, rows[0].Scan_Time.ToUniversalTime());
            Assert.Equal(512L << 30, rows[0].TotalBytes);
            Assert.Equal(3, rows[0].Total_Count);
            Assert.Equal(99.5, rows[0].SuccessAsPercent);
            Assert.Single(rows[0].BadSector_Scan_PartDatas);
            Assert.Single(manager.GetBadSectorHistoryData(1));

            Assert.True(manager.DeleteBadSectorHistoryDataOutOfMaxCount(2));
            Assert.Equal(new[] { "B", "C" }, manager.GetBadSectorHistoryData(10).Select(e => e.SerialNumber));
            Assert.False(manager.DeleteBadSectorHistoryDataOutOfMaxCount(2));

            int id = manager.GetBadSectorHistoryData(10)[0].ID;
            Assert.True(manager.DeleteBadSectorHistoryDataById(id));
            Assert.False(manager.DeleteBadSectorHistoryDataById(id));
            Assert.True(manager.DeleteAllBadSectorHistoryData());
            Assert.False(manager.DeleteAllBadSectorHistoryData());
            Assert.Empty(manager.GetBadSectorHistoryData(10));
        }

        [Fact]
        public void HealthHistoryIsStoredUpdatedAndTrimmed()
        {
            DiskHealthTestHistoryModel test = new DiskHealthTestHistoryModel
            {
                DiskModelName = "Disk A",
                SerialNumber = "A",
                HealthXmlJson = "{}",
                Test_Time = DateTime.Now.AddHours(-1)
            };
            int first = manager.AddHealthHistoryDataWithId(test);
            Assert.True(first > 0);
            Assert.True(manager.AddHealthHistoryData(new DiskHealthTestHistoryModel { DiskModelName = "Disk B", SerialNumber = "B", Test_Time = DateTime.Now }));

            test.ID = first;
            test.FirmwareVersion = "2B0Q";
            Assert.True(manager.UpdateHealthHistoryData(test));
            var rows = manager.GetHealthHistoryData(10);
            Assert.Equal(new[] { "B", "A" }, rows.Select(e => e.SerialNumber));
            Assert.Equal("2B0Q", rows[1].FirmwareVersion);
            Assert.NotNull(rows[1].Disk_HealthTest_Datas);

            Assert.True(manager.DeleteHealthHistoryDataOutOfMaxCount(1));
            Assert.Equal("B", Assert.Single(manager.GetHealthHistoryData(10)).SerialNumber);
            Assert.False(manager.DeleteHealthHistoryDataById(first));
            Assert.False(manager.UpdateHealthHistoryData(test));
            Assert.True(manager.DeleteAllHealthHistoryData());
            Assert.False(manager.DeleteAllHealthHistoryData());
        }

        [Fact]
        public void KeptMaximumPerDataTypeStartsAtZeroAndIsUpdated()
        {
            Assert.Equal(0, manager.GetRecordData(HealthDataType.BadSectorScanData));
            Assert.True(manager.UpdateRecordData(new HealthDataRecordModel { Data_Type = HealthDataType.BadSectorScanData, Max_Count = 20 }));
            Assert.Equal(20, manager.GetRecordData(HealthDataType.BadSectorScanData));
            Assert.Equal(0, manager.GetRecordData(HealthDataType.HealthTestData));
        }
    }
}
