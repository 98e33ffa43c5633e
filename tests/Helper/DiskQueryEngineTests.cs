using System.Collections.Generic;
using System.IO;
using System.Linq;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;
using Xunit;

namespace Tests.Helper
{
    /// <summary>
    /// The partition preview's listing: a volume read through its mount point, one folder at a time.
    /// </summary>
    public class DiskQueryEngineTests
    {
        [Fact]
        public void TheRootListsFoldersWithTheirEntryCountsAndFilesWithTheirSizes()
        {
            // The volume is read at its drive root, "<mount point>:\"; here a folder of that name.
            string mount = Directory.CreateTempSubdirectory().FullName;
            string root = Directory.CreateDirectory(mount + @":\").FullName;
            Directory.CreateDirectory(Path.Combine(root, "docs", "old"));
            File.WriteAllText(Path.Combine(root, "docs", "a.txt"), "abc");
            Directory.CreateDirectory(Path.Combine(root, "empty"));
            File.WriteAllText(Path.Combine(root, "boot.ini"), "12345");
            var engine = new DiskQueryEngine(new Volume { Mount_point = mount }, new DiskInfo());

            DiskFolder volume = (DiskFolder)Assert.Single(engine.DoQuery(ScanDataType.File | ScanDataType.Folder, null));

            Assert.Equal(root, volume.FullPath);
            Assert.Equal(3, volume.ChildCount2);
            Assert.Equal(new[] { ("docs", 2), ("empty", 0) }, volume.Children.OfType<DiskFolder>().OrderBy(e => e.FileName).Select(e => (e.FileName, e.ChildCount2 ?? -1)));
            DiskFile file = Assert.Single(volume.Children.OfType<DiskFile>());
            Assert.Equal(("boot.ini", 5L, (ushort)1), (file.FileName, file.Total, file.Level));

            DiskFolder docs = volume.Children.OfType<DiskFolder>().Single(e => e.FileName == "docs");
            var changed = new List<string>();
            docs.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            engine.DoQuery(ScanDataType.Folder, docs);
            Assert.Contains(nameof(DiskFolder.Children), changed);
            Assert.Equal(new[] { "old" }, docs.Children.Select(e => e.FileName));
            Assert.Equal(1, docs.ChildCount2);
        }

        [Fact]
        public void AVolumeWithoutAMountPointListsNothing()
        {
            DiskFolder volume = (DiskFolder)Assert.Single(new DiskQueryEngine(new Volume(), null).DoQuery(ScanDataType.File | ScanDataType.Folder, null));

            Assert.Empty(volume.Children);
            Assert.Equal(0, volume.ChildCount2);
        }
    }
}
