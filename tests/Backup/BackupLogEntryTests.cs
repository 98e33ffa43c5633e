using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using WindowsPartitionManager.Managers;
using WindowsPartitionManager.Models;
using Xunit;

namespace Tests.Backup
{
    /// <summary>
    /// The entries the backup log dialog lists: an operation of a task, kept with the task's
    /// record in the log of the backup folder.
    /// </summary>
    [Collection("BackupLog")]
    public class BackupLogEntryTests
    {
        private readonly BackUpLogManager log = BackUpLogManager.Instance;
        private readonly string folder = Directory.CreateTempSubdirectory("backuplogentry").FullName;

        public BackupLogEntryTests()
        {
            log.BackupLogs = new ObservableCollection<BackupTaskOperateDocuments>();
            AutomateManager.Current.RestoreOperateArgsModel.BackupPath = folder;
            AutomateManager.Current.BackupOperateArgsModel.OperateType = BackupModeType.Backup;
        }

        [Fact]
        public void ASuccessfulBackupIsAnEntryOfTheTasksGroupAndTheTaskSeesIt()
        {
            string image = Path.Combine(folder, "task1_1.img");
            File.WriteAllText(image, "image");
            log.AddBackupLog("task1", OperateLogType.OpreateSuccess, new OperateDetailInfo { BackUpFile_Path = image, BackUpFile_Size = 5 });
            log.AddBackupSuccessLog("task1", BackupExtentType.ByFull, "100%", image, 5, null);

            // The folder's log as the log dialog reads it: the success only, nothing for the Failed tab.
            log.ReadBackupLogsFromFile();
            BackupTaskOperateDocuments group = Assert.Single(log.BackupLogs);
            OperateTypeInfo entry = Assert.Single(group.OperateTypeInfos);
            Assert.Equal((OperateLogType.OpreateSuccess, "OpreateSuccess"), (entry.OperateLog_Type, entry.Content));
            Assert.Equal("备份镜像", Assert.Single(Assert.Single(group.BackupTaskDatas).BackupTaskDataDetails).Operate_Log);
            var task = new BackupTaskData { BackupTask_Guid = "task1" };
            Assert.Same(group, Assert.Single(task.OperateDocument));
            Assert.Empty(new BackupTaskData { BackupTask_Guid = "other" }.OperateDocument);
        }

        [Fact]
        public void AnOperationOfATaskWithoutRecordOpensItsOwnGroup()
        {
            string image = Path.Combine(folder, "task2_1.img");
            File.WriteAllText(image, "image");
            log.AddBackupLog("task2", OperateLogType.OpreateSuccess, new OperateDetailInfo { BackupTask_Type = BackupTaskType.BackupMachine, BackUpFile_Path = image, BackUpFile_Size = 9 });

            BackupTaskOperateDocuments group = Assert.Single(log.BackupLogs);
            Assert.Equal(OperateLogType.OpreateSuccess, Assert.Single(group.OperateTypeInfos).OperateLog_Type);
            BackupTaskData record = Assert.Single(group.BackupTaskDatas);
            Assert.Equal(("task2", BackupTaskType.BackupMachine, 9L), (record.BackupTask_Guid, record.BackupTask_Type, record.BackupFile_Size));
        }
    }
}
