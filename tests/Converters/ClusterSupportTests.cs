using System.Collections.Generic;
using System.Linq;
using WindowsPartitionManager.Converters;
using WindowsPartitionManager.Models;
using Xunit;

namespace Tests.Converters
{
    public class ClusterSupportTests
    {
        private const double GiB = 1024d * 1024 * 1024;

        /// <summary>
        /// 256 bytes to 4 MB, labelled, in no particular order.
        /// </summary>
        private static Dictionary<long, string> Clusters()
        {
            return Enumerable.Range(8, 15).Reverse().ToDictionary(e => 1L << e, e => (1L << e) + " B");
        }

        [Fact]
        public void NtfsOffersHalfAKilobyteToTwoMegabytesWithFourKilobytesAsDefault()
        {
            var (subClusters, itemSize, fileSystem) = NTFSSupport.GetClusters(Clusters());

            Assert.Equal(512, subClusters.Keys.First());
            Assert.Equal(0x200000, subClusters.Keys.Last());
            Assert.Equal(4096, subClusters.Keys.ElementAt(itemSize));
            Assert.Equal(FileSystemType.NTFS, fileSystem);
        }

        [Fact]
        public void NtfsKeepsTheVolumeUnderTwoToTheThirtyTwoClusters()
        {
            var (subClusters, itemSize, fileSystem) = NTFSSupport.GetClusters(Clusters(), 31 * 1024 * GiB, FileSystemType.ReFS);

            Assert.Equal(8192, subClusters.Keys.First());
            Assert.Equal(0, itemSize);
            Assert.Equal(FileSystemType.ReFS, fileSystem);
        }

        [Fact]
        public void Fat32NeedsAtLeast65525Clusters()
        {
            var (subClusters, _, fileSystem) = FAT32Support.GetClusters(Clusters(), 1 * GiB);

            Assert.Equal(new long[] { 512, 1024, 2048, 4096, 8192, 16384 }, subClusters.Keys);
            Assert.Equal(FileSystemType.FAT32, fileSystem);
            Assert.Equal(0x10000, FAT32Support.GetClusters(Clusters()).subClusters.Keys.Last());
        }
    }
}
