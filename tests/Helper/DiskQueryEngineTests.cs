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
        public void AFolderListsItsFoldersWithTheirEntryCountsAndItsFilesWithTheirSizes()
        {
            string root = Directory.CreateTempSubdirectory().FullName;
            Directory.CreateDirectory(Path.Combine(root, "docs", "old"));
            File.WriteAllText(Path.Combine(root, "docs", "a.txt"), "abc");
            Directory.CreateDirectory(Path.Combine(root, "empty"));
            File.WriteAllText(Path.Combine(root, "boot.ini"), "12345");
            // The folder as the preview opens it.
            var folder = new DiskFolder { FullPath = root, IsFolder = true };
            var changed = new List<string>();
            folder.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            Assert.Same(folder, Assert.Single(new DiskQueryEngine(new Volume { Mount_point = "D" }, new DiskInfo()).DoQuery(ScanDataType.File | ScanDataType.Folder, folder)));

            Assert.Contains(nameof(DiskFolder.Children), changed);
            Assert.Equal(3, folder.ChildCount2);
            Assert.Equal(new[] { ("docs", 2), ("empty", 0) }, folder.Children.OfType<DiskFolder>().OrderBy(e => e.FileName).Select(e => (e.FileName, e.ChildCount2 ?? -1)));
            DiskFile file = Assert.Single(folder.Children.OfType<DiskFile>());
            Assert.Equal(("boot.ini", 5L, (ushort)1), (file.FileName, file.Total, file.Level));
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
