using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Managers;
using WindowsPartitionManager.Models;
using Xunit;

namespace Tests.Managers
{
    /// <summary>
    /// The backup log is one process-wide list, so these run one after the other, each on an empty
    /// list and its own backup folder.
    /// </summary>
    [Collection("BackupLog")]
    public class BackUpLogManagerTests
    {
        private readonly BackUpLogManager log = BackUpLogManager.Instance;
        private readonly string folder = Directory.CreateTempSubdirectory("backuplog").FullName;

        public BackUpLogManagerTests()
        {
            log.BackupLogs = new ObservableCollection<BackupTaskOperateDocuments>();
            AutomateManager.Current.RestoreOperateArgsModel.BackupPath = folder;
            AutomateManager.Current.BackupOperateArgsModel.OperateType = BackupModeType.Backup;
        }

        private BackupTaskData Record(string guid)
        {
            return log.BackupLogs.SelectMany(e => e.BackupTaskDatas).Single(e => e.BackupTask_Guid == guid);
        }

        [Fact]
        public void AnImageIsLoggedOnceAndLaterOperationsAddDetailsToItsRecord()
        {
            string image = Path.Combine(folder, "disk.img");
            File.WriteAllText(image, "image");

            log.AddCreateBackupLog("task1", image, 5);
            log.AddCreateBackupLog("task1", image, 5);
            log.AddDeleteBackupFileLog("task1", image, 5);
            log.AddRestoreBackupFileSuccessLog("task1", RestoreModeType.Verify, "D:", "100%", image, null);
            log.AddRestoreBackupFileSuccessLog("task1", RestoreModeType.Complete, "D:", "100%", image, null);

            BackupTaskOperateDocuments group = Assert.Single(log.BackupLogs);
            Assert.Equal(image, group.Backup_FilePath);
            Assert.Equal(OperateLogType.CreateBackupFile, group.OperateTypeInfos.Single().OperateLog_Type);
            BackupTaskData record = Record("task1");
            Assert.Equal(BackupTaskType.UserCustomBackup, record.BackupTask_Type);
            Assert.Equal(5, record.BackupFile_Size);
            Assert.Equal(File.GetCreationTime(image), record.BackupTask_Create_Time);
            Assert.Equal(new[] { "备份镜像", "删除镜像", "校验镜像" }, record.BackupTaskDataDetails.Select(e => e.Operate_Log));
            Assert.Equal("完整备份", record.BackupTaskDataDetails.Last().Backup_Extent);
            Assert.Equal("D:", record.BackupTaskDataDetails.Last().Restore_Path);
            Assert.Contains("task1", File.ReadAllText(Path.Combine(folder, "BackupLog.Json")));
        }

        [Fact]
        public void UnknownTasksGetAGroupAndTheExtentLabelFollowsTheRules()
        {
            log.AddBackupSuccessLog("task2", BackupExtentType.ByFull, "100%", "image2", 7, new List<string>());
            AutomateManager.Current.BackupOperateArgsModel.OperateType = BackupModeType.VerityBand;
            log.AddBackupFailedLog("task2", "image2", 7, ErrorCode.None, null);
            log.AddRestoreBackupFileFailedLog("task3", "image3", ErrorCode.None, null);

            Assert.Equal(2, log.BackupLogs.Count);
            BackupTaskDataDetail success = Record("task2").BackupTaskDataDetails[0];
            BackupTaskDataDetail failed = Record("task2").BackupTaskDataDetails[1];
            Assert.Equal(("备份镜像", "成功", "大镜像备份"), (success.Operate_Log, success.Operate_Result, success.Backup_Extent));
            Assert.Equal(("校验镜像", "失败", ErrorCode.None.ToString(), "完整备份"), (failed.Operate_Log, failed.Operate_Result, failed.Failed_Cause, failed.Backup_Extent));
            Assert.Equal(BackupTaskType.BackupFile, Record("task3").BackupTask_Type);
            Assert.Equal("还原镜像", Record("task3").BackupTaskDataDetails.Single().Operate_Log);

            Record("task3").BackupTaskDataDetails.Clear();
            log.BackupLogs.Single(e => e.BackupTaskDatas.Any(d => d.BackupTask_Guid == "task3")).BackupTaskDatas.Clear();
            Assert.Single(log.BackupLogs);
        }
    }
}
