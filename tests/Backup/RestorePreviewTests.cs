using System.Collections.Generic;
using System.Linq;
using System.Text;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;
using Xunit;

namespace Tests.Backup
{
    /// <summary>
    /// The disks a backup stored, as the PE restore page lists and sizes them.
    /// </summary>
    public class RestorePreviewTests
    {
        private static readonly PreviewDiskInfo Stored = new PreviewDiskInfo
        {
            Disk_name = "Disk 0",
            Disk_size = 1000,
            Disk_md5 = "md5",
            Parts = new List<PreviewPartitionInfo>
            {
                new PreviewPartitionInfo { Drive_letter = "", Part_size = 100, Used_size = 30, Partition_type = PartitionType.EFI, filesys_type = FileSystemType.Fat32 },
                new PreviewPartitionInfo { Drive_letter = "C:\\", Part_size = 800, Used_size = 500, Partition_type = PartitionType.Base }
            }
        };

        [Fact]
        public void StoredPartitionsAreNumberedAndKeepTheirDescription()
        {
            var disk = new DiskPartitionManagerItem(Stored);

            Assert.Equal(("Disk 0", 1000L, "md5"), (disk.DiskName, disk.DiskSize, disk.DiskMD5));
            Assert.Equal(new[] { 1, 2 }, disk.PartitionManagerItems.Select(e => e.PartitionNumber));
            PartitionManagerItem system = disk.PartitionManagerItems[1];
            Assert.Equal(("C:\\", PartitionType.Base), (system.DriveLetter, system.PartType));
            Assert.Equal(300, new PEWorkHelper().GetPartitionFreeSpaceSize(Encoding.Default.GetString(system.CfgData)));
        }
    }
}
