using WindowsPartitionManager.Models;
using Xunit;

namespace Tests.Models
{
    public class PartitionVolumePathTests
    {
        [Theory]
        [InlineData(@"\\?\Volume{0d3f1e2a-0000-0000-0000-100000000000}\", @"\\?\Volume{0d3f1e2a-0000-0000-0000-100000000000}\")]
        [InlineData(@"\\?\GLOBALROOT\Device\Volume{ab12}", @"\\?\Volume{ab12}\")]
        [InlineData(@"\\?\Harddisk0Partition2", null)]
        [InlineData(null, null)]
        public void ABitLockerVolumeIsFoundByTheGuidPathOfItsDevice(string device, string path)
        {
            Assert.Equal(path, new PartitionInfo { Device_id = device }.HasVolumeGUIDPath);
        }
    }
}
