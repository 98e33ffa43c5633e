using System.Linq;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.ViewModels;
using Xunit;

namespace Tests.ViewModels
{
    /// <summary>
    /// The erase page's request and progress: a partition's range or the whole disk, each pass
    /// writing it once.
    /// </summary>
    public class DiskDataParseTests
    {
        [Fact]
        public void TheWholeDiskIsErasedWithoutAPartitionAndEveryPassCounts()
        {
            var disk = new DiskInfo { Device_id = "disk0", Total_size = 8000 };

            DiskDataParsePipeMsgSendInfo request = DiskDataParseVM.DataParseRequest(disk, null, 2);

            ParsePartitionInfo zone = Assert.Single(Assert.Single(request.Parse_disk_info).Zone);
            Assert.Equal((0L, 8000L), (zone.Start, zone.End));
            Assert.Equal(16000, DiskDataParseVM.TotalBytes(request));
            Assert.Equal(25, DiskDataParseVM.ProgressOf(4000, DiskDataParseVM.TotalBytes(request)));
        }
    }
}
