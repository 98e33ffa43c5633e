using System.Collections.Generic;
using System.Linq;
using WindowsPartitionManager.Dialogs;
using Xunit;

namespace Tests.Dialogs
{
    public class FileFolderComparerTests
    {
        [Fact]
        public void FoldersComeFirstAndFilesBySize()
        {
            var rows = new List<FileOrFolderInfo>
            {
                new FileOrFolderInfo { Name = "big", Size = 300 },
                new FileOrFolderInfo { Name = "dir", IsDirectory = true },
                new FileOrFolderInfo { Name = "small", Size = 10 },
            };

            rows.Sort(new FileFolderComparer());

            Assert.Equal(new[] { "dir", "small", "big" }, rows.Select(e => e.Name));
        }
    }
}
