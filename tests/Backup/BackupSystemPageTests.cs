using WindowsPartitionManager.Models;
using WindowsPartitionManager.ViewModels;
using Xunit;

namespace Tests.Backup
{
    public class BackupSystemPageTests
    {
        [Fact]
        public void WithoutATargetFolderTheSystemBackupDoesNotStart()
        {
            var page = new BackupSystemPageVM { TargetPath = null };

            page.ExecuteGoto.Execute();

            Assert.Equal(BackupWorkFlowType.None, page.WorkFlowType);
            Assert.True(page.IsNotBackingUp);
        }
    }
}
