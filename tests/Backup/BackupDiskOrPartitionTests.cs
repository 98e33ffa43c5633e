using WindowsPartitionManager.Models;
using WindowsPartitionManager.ViewModels;
using Xunit;

namespace Tests.Backup
{
    /// <summary>
    /// What the disk or partition backup hands to the backup agent: the chosen disk, with only its
    /// chosen partition when one is chosen.
    /// </summary>
    public class BackupDiskOrPartitionTests
    {
        [Fact]
        public void TheChosenDiskGoesWithTheChosenPartitionOrAllItsPartitions()
        {
            DiskInfo disk = new DiskInfo { Device_id = "\\\\.\\PhysicalDrive1" };
            disk.Partitions.Add(new PartitionInfo { Device_id = "p1" });
            disk.Partitions.Add(new PartitionInfo { Device_id = "p2" });
            var page = new BackupDiskOrPartitionPageVM();

            page.ExecuteDiskSelected.Execute(disk);
            page.ExecutePartitionSelected.Execute(disk.Partitions[1]);
            page.ExecuteBackupSettingsToBackupWorkFlow.Execute();

            BackDiskInfo backed = Assert.Single(BackupWorkFlow.DiskInfos);
            Assert.Equal("\\\\.\\PhysicalDrive1", backed.Disk_path);
            Assert.Equal("p2", Assert.Single(backed.Part_infos).Volume_path);

            page.ExecuteDiskSelected.Execute(disk);
            page.ExecuteBackupSettingsToBackupWorkFlow.Execute();
            Assert.Equal(2, Assert.Single(BackupWorkFlow.DiskInfos).Part_infos.Count);
        }
    }
}
