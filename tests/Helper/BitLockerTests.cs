using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;
using Xunit;

namespace Tests.Helper
{
    /// <summary>
    /// The BitLocker unlock dialog's volume look-up for a partition it can't name by a volume GUID path.
    /// </summary>
    public class BitLockerTests
    {
        [Fact]
        public void APartitionWithoutAVolumeGuidPathHasNoVolumeToUnlock()
        {
            string path = new PartitionInfo { Device_id = @"\\?\Harddisk0Partition2" }.HasVolumeGUIDPath;

            Assert.Equal(BitLockerVolumeStatus.Unknown, BitLocker.Instance.GetBitLockerVolume(path).Status);
            Assert.False(BitLocker.Instance.UnLockBitLocker(path, "key"));
        }
    }
}
