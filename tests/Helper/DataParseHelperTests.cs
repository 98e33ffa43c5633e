using System.Collections.Generic;
using WindowsPartitionManager.Helper;
using Xunit;
using static WindowsPartitionManager.Helper.DataParseHelper;

namespace Tests.Helper
{
    public class DataParseHelperTests
    {
        /// <summary>
        /// The root of a volume and each folder in it sum up their whole subtree.
        /// </summary>
        [Fact]
        public void TheRootAndEachFolderSumTheirWholeSubtree()
        {
            var file = new DiskFile { Id = 3, Pid = 2, Name = "a.txt", Size = 10, TotalSize = 10, FileCount = 1 };
            var inner = new DiskFolder { Id = 2, Pid = 1, Name = "Inner", DirectoryCount = 1, Children = new List<DiskFile> { file } };
            var outer = new DiskFolder { Id = 1, Pid = 0, Name = "Outer", DirectoryCount = 1, Children = new List<DiskFile> { inner } };
            ClearAllDic();
            FileDic.TryAdd(outer.Id, outer);
            FileDic.TryAdd(inner.Id, inner);
            FileDic.TryAdd(file.Id, file);

            DiskFolder root = GetRootFolder(null);

            Assert.Equal((10, 1, 1), (inner.TotalSize, inner.FileCount, inner.DirectoryCount));
            Assert.Equal((10, 1, 2), (outer.TotalSize, outer.FileCount, outer.DirectoryCount));
            Assert.Equal((10, 1, 2), (root.TotalSize, root.FileCount, root.DirectoryCount));
            ClearAllDic();
        }
    }
}
