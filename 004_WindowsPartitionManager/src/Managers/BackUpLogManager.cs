/*
 * Keeps an observable in-memory list of backup log groups and stores it as JSON in a file named
 * BackupLog.Json in the backup folder set in AutomateManager's restore arguments. Each Add method
 * finds the group whose task records include the given task id and appends a detail entry to that
 * record, building a new group when none matches. It then writes the whole list back to the file.
 * Reading BackupLogs first removes groups with no task records, so every lookup and every save
 * sees the pruned list. Loading and saving use the same path, so the restore arguments must name
 * the folder before either runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Linq;
using TS.MvvmLight;

namespace WindowsPartitionManager.Managers
{
    /// <summary>
    /// One shared instance reached through Instance; the private constructor keeps other code from
    /// creating more.
    /// </summary>
    public class BackUpLogManager : ObservableObject
    {
        /// <summary>
        /// An explicit static constructor, even an empty one, makes the static initializers below
        /// run on first use of the type rather than at a time the runtime chooses.
        /// </summary>
        static BackUpLogManager()
        {
        }
        private BackUpLogManager()
        {
        }
        public static BackUpLogManager Instance => _instance.Value;
        /// <summary>
        /// Lazy in its default thread-safe mode builds the instance once, on the first read of
        /// Instance, even when several threads read it at once.
        /// </summary>
        private static readonly Lazy<BackUpLogManager> _instance = new Lazy<BackUpLogManager>(() => new BackUpLogManager());
        /// <summary>
        /// Placeholder stored as the group file path, and in one case as the task name, when a
        /// success entry arrives for a task that has no group yet.
        /// </summary>
        private static readonly string DontKnow = "<unknown>";


        /// <summary>
        /// Starts as an empty collection so lookups work before any file is read;
        /// ReadBackupLogsFromFile replaces it through the setter.
        /// </summary>
        private ObservableCollection<BackupTaskOperateDocuments> _backupLogs = new ObservableCollection<BackupTaskOperateDocuments>();

        public ObservableCollection<BackupTaskOperateDocuments> BackupLogs
        {
            // Every read has a side effect: it prunes the collection, so callers never see a group
            // with zero task records. If the setter stored null, null is returned unchanged.
            get
            {
                if (_backupLogs != null)
                {
                    // Each pass counts the empty groups and removes the first one, until none
                    // remain. For groups holding 2, 0 and 0 records, two passes remove the two
                    // empty groups and the loop stops with one group left. Each removal raises a
                    // collection-changed notification.
                    while (_backupLogs.Count((t) => { return t.BackupTaskDatas.Count == 0; }) != 0)
                    {
                        BackupTaskOperateDocuments backup1 = _backupLogs.First<BackupTaskOperateDocuments>((t) => { return t.BackupTaskDatas.Count == 0; });
                        _backupLogs.Remove(backup1);
                    }
                }
                return _backupLogs;
            }
            set
            {
                _backupLogs = value;
            }
        }

        /// <summary>
        /// Recomputed on every access, so changing the backup folder in the restore arguments moves
        /// both the save and the load to the new folder. Path.Combine throws if that folder value
        /// is null.
        /// </summary>
        private string BackupLogListPath => Path.Combine(AutomateManager.Current.RestoreOperateArgsModel.BackupPath, "BackupLog.Json");

        
        /// <summary>
        /// Records a creation only for a task id that no group knows yet. If a group already holds
        /// the task, nothing changes and nothing is saved.
        /// </summary>
        public void AddCreateBackupLog(string task_Guid, string backupFile_Path, long backupFile_Size)
        {
            string operateLogStr = "备份镜像";
            // Ordinal string match on the task id. The first group holding any record with that id
            // wins, and later groups with the same id are ignored.
            BackupTaskOperateDocuments backupTaskOperate = BackupLogs.FirstOrDefault(t => t.BackupTaskDatas.Any(i => i.BackupTask_Guid == task_Guid));
            if (backupTaskOperate == null)
            {
                // Group id is a new Guid in "N" format: 32 hex digits with no hyphens.
                backupTaskOperate = new BackupTaskOperateDocuments(Guid.NewGuid().ToString("N"), OperateLogType.CreateBackupFile, backupFile_Path);
                BackupTaskDataDetail backupTaskDataDetail = new BackupTaskDataDetail(DateTime.Now, operateLogStr, "成功", null);
                // The record gets type UserCustomBackup, an empty name, the creation time of the
                // file read through Utils, and the current time as its last time value.
                BackupTaskData backupTask = new BackupTaskData(task_Guid, BackupTaskType.UserCustomBackup, "", backupFile_Path, backupFile_Size, Utils.GetFileCreationTime(backupFile_Path), DateTime.Now, new List<BackupTaskDataDetail>());
                backupTask.BackupTaskDataDetails.Add(backupTaskDataDetail);
                backupTaskOperate.BackupTaskDatas.Add(backupTask);
                BackupLogs.Add(backupTaskOperate);
                SaveBackupLogsToFile();
            }

        }

        /// <summary>
        /// Appends a deletion entry to the record of the task, or builds a BackupFile record in a
        /// new group when no group holds the task. Both paths save.
        /// </summary>
        public void AddDeleteBackupFileLog(string task_Guid, string backupFile_Path, long backupFile_Size)
        {
            string operateLogStr = "删除镜像";
            BackupTaskOperateDocuments backupTaskOperate = BackupLogs.FirstOrDefault(t => t.BackupTaskDatas.Any(i => i.BackupTask_Guid == task_Guid));
            if (backupTaskOperate != null)
            {
                // The group was found by the same task id test, so this search finds the record
                // the group lookup matched.
                BackupTaskData backupTaskData = backupTaskOperate.BackupTaskDatas.FirstOrDefault(t => t.BackupTask_Guid == task_Guid);
                if (backupTaskData != null)
                {
                    BackupTaskDataDetail operateData = new BackupTaskDataDetail(DateTime.Now, operateLogStr, "成功", null);
                    backupTaskData.BackupTaskDataDetails.Add(operateData);
                }
                else
                {
                    BackupTaskDataDetail backupTaskDataDetail = new BackupTaskDataDetail(DateTime.Now, operateLogStr, "成功", null);
                    backupTaskData = new BackupTaskData(task_Guid, BackupTaskType.BackupFile, "", backupFile_Path, backupFile_Size, Utils.GetFileCreationTime(backupFile_Path), DateTime.Now, new List<BackupTaskDataDetail>());
                    backupTaskData.BackupTaskDataDetails.Add(backupTaskDataDetail);
                    backupTaskOperate.BackupTaskDatas.Add(backupTaskData);
                }
            }
            else
            {
                // The new group gets OperateLogType.CreateBackupFile and the given file path, the
                // same way the creation log builds a group.
                backupTaskOperate = new BackupTaskOperateDocuments(Guid.NewGuid().ToString("N"), OperateLogType.CreateBackupFile, backupFile_Path);
                BackupTaskData backupTask = new BackupTaskData(task_Guid, BackupTaskType.BackupFile, "", backupFile_Path, backupFile_Size, Utils.GetFileCreationTime(backupFile_Path), DateTime.Now, new List<BackupTaskDataDetail>());
                BackupTaskDataDetail backupTaskDataDetail = new BackupTaskDataDetail(DateTime.Now, operateLogStr, "成功", null);
                backupTask.BackupTaskDataDetails.Add(backupTaskDataDetail);
                backupTaskOperate.BackupTaskDatas.Add(backupTask);
                BackupLogs.Add(backupTaskOperate);

            }
            SaveBackupLogsToFile();
        }

        /// <summary>
        /// The restore mode picks the operation label. Any mode outside the four listed cases
        /// returns at once, so nothing is added and nothing is saved.
        /// </summary>
        public void AddRestoreBackupFileSuccessLog(string task_Guid, RestoreModeType restoreModeType, string restore_Path, string restore_Completeness, string backupFile_Path, List<string> Failed_path)
        {
            string operateLogStr = string.Empty;
            switch (restoreModeType)
            {
                case RestoreModeType.Restore:
                    operateLogStr = "还原镜像";
                    break;
                case RestoreModeType.Verify:
                    operateLogStr = "校验镜像";
                    break;
                case RestoreModeType.RestoreAll:
                    operateLogStr = "还原全部镜像";
                    break;
                case RestoreModeType.VerifyAll:
                    operateLogStr = "校验全部镜像";
                    break;
                default:
                    return;
            }
            BackupTaskOperateDocuments backupTaskOperate = BackupLogs.FirstOrDefault(t => t.BackupTaskDatas.Any(i => i.BackupTask_Guid == task_Guid));
            if (backupTaskOperate != null)
            {
                BackupTaskData backupTaskData = backupTaskOperate.BackupTaskDatas.FirstOrDefault(t => t.BackupTask_Guid == task_Guid);
                if (backupTaskData != null)
                {
                    // The label comes from the extent type already stored on the record: ByFull
                    // gives one label and any other value gives the second. A non-null
                    // Failed_path, even an empty list, replaces either one with a third label.
                    string backupExtentType = backupTaskData.BackupExtentType == BackupExtentType.ByFull ? "完整备份" : "增量备份";
                    if (Failed_path != null)
                    {
                        backupExtentType = "大镜像备份";
                    }
                    // This longer detail constructor also carries the restore path, the
                    // completeness text and the extent label.
                    BackupTaskDataDetail operateData = new BackupTaskDataDetail(DateTime.Now, operateLogStr, "成功", null, restore_Path, restore_Completeness, backupExtentType);
                    backupTaskData.BackupTaskDataDetails.Add(operateData);
                }
                else
                {
                    string backupExtentType = "完整备份";
                    if (Failed_path != null)
                    {
                        backupExtentType = "大镜像备份";
                    }
                    BackupTaskDataDetail backupTaskDataDetail = new BackupTaskDataDetail(DateTime.Now, operateLogStr, "成功", null, restore_Path, restore_Completeness, backupExtentType);
                    backupTaskData = new BackupTaskData(task_Guid, BackupTaskType.BackupFile, "", "", 0, new DateTime(), DateTime.Now, new List<BackupTaskDataDetail>());
                    backupTaskData.BackupTaskDataDetails.Add(backupTaskDataDetail);
                    backupTaskOperate.BackupTaskDatas.Add(backupTaskData);
                }
            }
            else
            {
                // With no group for the task, the group path and the record name are set to the
                // placeholder. The record keeps the given backup file path, size 0 and a default
                // DateTime as its creation time.
                backupTaskOperate = new BackupTaskOperateDocuments(Guid.NewGuid().ToString("N"), OperateLogType.CreateBackupFile, DontKnow);
                BackupTaskData backupTask = new BackupTaskData(task_Guid, BackupTaskType.BackupFile, DontKnow, backupFile_Path, 0, new DateTime(), DateTime.Now, new List<BackupTaskDataDetail>());
                string backupExtentType = "完整备份";
                if (Failed_path != null)
                {
                    backupExtentType = "大镜像备份";
                }
                BackupTaskDataDetail backupTaskDataDetail = new BackupTaskDataDetail(DateTime.Now, operateLogStr, "成功", null, restore_Path, restore_Completeness, backupExtentType);
                backupTask.BackupTaskDataDetails.Add(backupTaskDataDetail);
                backupTaskOperate.BackupTaskDatas.Add(backupTask);
                BackupLogs.Add(backupTaskOperate);
            }
            SaveBackupLogsToFile();

        }

        /// <summary>
        /// The label is fixed, whatever the restore mode. Every branch stores the failure result
        /// text with the enum name of failed_Cause as the cause, a null restore path and an empty
        /// completeness.
        /// </summary>
        public void AddRestoreBackupFileFailedLog(string task_Guid, string backupFile_Path, ErrorCode failed_Cause, List<string> Failed_path)
        {
            string operateLogStr = "还原镜像";
            BackupTaskOperateDocuments backupTaskOperate = BackupLogs.FirstOrDefault(t => t.BackupTaskDatas.Any(i => i.BackupTask_Guid == task_Guid));
            if (backupTaskOperate != null)
            {
                BackupTaskData backupTaskData = backupTaskOperate.BackupTaskDatas.FirstOrDefault(t => t.BackupTask_Guid == task_Guid);
                if (backupTaskData != null)
                {
                    // Same label choice as in the restore success log: the stored extent type,
                    // unless Failed_path is non-null.
                    string backupExtentType = backupTaskData.BackupExtentType == BackupExtentType.ByFull ? "完整备份" : "增量备份";
                    if (Failed_path != null)
                    {
                        backupExtentType = "大镜像备份";
                    }
                    BackupTaskDataDetail operateData = new BackupTaskDataDetail(DateTime.Now, operateLogStr, "失败", failed_Cause.ToString(), null, "", backupExtentType);
                    backupTaskData.BackupTaskDataDetails.Add(operateData);
                }
                else
                {
                    string backupExtentType = "完整备份";
                    if (Failed_path != null)
                    {
                        backupExtentType = "大镜像备份";
                    }
                    BackupTaskDataDetail backupTaskDataDetail = new BackupTaskDataDetail(DateTime.Now, operateLogStr, "失败", failed_Cause.ToString(), null, "", backupExtentType);
                    backupTaskData = new BackupTaskData(task_Guid, BackupTaskType.BackupFile, "", backupFile_Path, 0, new DateTime(), DateTime.Now, new List<BackupTaskDataDetail>());
                    backupTaskData.BackupTaskDataDetails.Add(backupTaskDataDetail);
                    backupTaskOperate.BackupTaskDatas.Add(backupTaskData);

                }
            }
            else
            {
                // Unlike the restore success log, a new group here takes the given backup file
                // path instead of the placeholder.
                backupTaskOperate = new BackupTaskOperateDocuments(Guid.NewGuid().ToString("N"), OperateLogType.CreateBackupFile, backupFile_Path);
                BackupTaskData backupTask = new BackupTaskData(task_Guid, BackupTaskType.BackupFile, "", backupFile_Path, 0, new DateTime(), DateTime.Now, new List<BackupTaskDataDetail>());
                string backupExtentType = "完整备份";
                if (Failed_path != null)
                {
                    backupExtentType = "大镜像备份";
                }
                BackupTaskDataDetail backupTaskDataDetail = new BackupTaskDataDetail(DateTime.Now, operateLogStr, "失败", failed_Cause.ToString(), null, "", backupExtentType);
                backupTask.BackupTaskDataDetails.Add(backupTaskDataDetail);
                backupTaskOperate.BackupTaskDatas.Add(backupTask);
                BackupLogs.Add(backupTaskOperate);

            }
            SaveBackupLogsToFile();
        }

        /// <summary>
        /// The label depends on the operate type in AutomateManager's backup arguments, not on a
        /// parameter. Any other operate type leaves the label empty, and the entry is still written
        /// and saved.
        /// </summary>
        public void AddBackupSuccessLog(string task_Guid, BackupExtentType backupExtentType, string backup_Completeness, string backupFile_Path, long backupFile_Size, List<string> Failed_path)
        {
            string operateLogStr = string.Empty;
            switch (AutomateManager.Current.BackupOperateArgsModel.OperateType)
            {
                case BackupModeType.Backup:
                    operateLogStr = "备份镜像";
                    break;
                case BackupModeType.VerityBand:
                    operateLogStr = "校验镜像";
                    break;
            }
            BackupTaskOperateDocuments backupTaskOperate = BackupLogs.FirstOrDefault(t => t.BackupTaskDatas.Any(i => i.BackupTask_Guid == task_Guid));
            if (backupTaskOperate != null)
            {
                // The group's file path is overwritten with the latest path, so a group shows the
                // file of its most recent successful backup.
                backupTaskOperate.Backup_FilePath = backupFile_Path;
                BackupTaskData backupTaskData = backupTaskOperate.BackupTaskDatas.FirstOrDefault(t => t.BackupTask_Guid == task_Guid);
                if (backupTaskData != null)
                {
                    // Here the label comes from the backupExtentType argument, not from the value
                    // stored on the record. Failed_path still overrides it.
                    string extentType = backupExtentType == BackupExtentType.ByFull ? "完整备份" : "增量备份";
                    if (Failed_path != null)
                    {
                        extentType = "大镜像备份";
                    }
                    // Restore path is null because this is not a restore. Completeness is the
                    // backup_Completeness argument.
                    BackupTaskDataDetail operateData = new BackupTaskDataDetail(DateTime.Now, operateLogStr, "成功", null, null, backup_Completeness, extentType);
                    backupTaskData.BackupTaskDataDetails.Add(operateData);
                }
                else
                {
                    string extentType = "完整备份";
                    if (Failed_path != null)
                    {
                        extentType = "大镜像备份";
                    }
                    BackupTaskDataDetail backupTaskDataDetail = new BackupTaskDataDetail(DateTime.Now, operateLogStr, "成功", null, null, backup_Completeness, extentType);
                    backupTaskData = new BackupTaskData(task_Guid, BackupTaskType.UserCustomBackup, "", backupFile_Path, backupFile_Size, Utils.GetFileCreationTime(backupFile_Path), DateTime.Now, new List<BackupTaskDataDetail>());
                    backupTaskData.BackupTaskDataDetails.Add(backupTaskDataDetail);
                    backupTaskOperate.BackupTaskDatas.Add(backupTaskData);
                    SaveBackupLogsToFile();
                }
            }
            else
            {
                // A new group gets the placeholder path, while its record keeps the real file
                // path, size and creation time.
                backupTaskOperate = new BackupTaskOperateDocuments(Guid.NewGuid().ToString("N"), OperateLogType.CreateBackupFile, DontKnow);
                BackupTaskData backupTask = new BackupTaskData(task_Guid, BackupTaskType.UserCustomBackup, "", backupFile_Path, backupFile_Size, Utils.GetFileCreationTime(backupFile_Path), DateTime.Now, new List<BackupTaskDataDetail>());
                string extentType = "完整备份";
                if (Failed_path != null)
                {
                    extentType = "大镜像备份";
                }
                BackupTaskDataDetail backupTaskDataDetail = new BackupTaskDataDetail(DateTime.Now, operateLogStr, "成功", null, null, backup_Completeness, extentType);
                backupTask.BackupTaskDataDetails.Add(backupTaskDataDetail);
                backupTaskOperate.BackupTaskDatas.Add(backupTask);
                BackupLogs.Add(backupTaskOperate);

            }
            SaveBackupLogsToFile();
        }

        /// <summary>
        /// Uses the same label choice from the backup arguments as the success log. The failure
        /// cause is stored as the enum name of failed_Cause, with a null restore path and an empty
        /// completeness.
        /// </summary>
        public void AddBackupFailedLog(string task_Guid, string backupFile_Path, long backup_size, ErrorCode failed_Cause, List<string> Failed_path)
        {
            string operateLogStr = string.Empty;
            switch (AutomateManager.Current.BackupOperateArgsModel.OperateType)
            {
                case BackupModeType.Backup:
                    operateLogStr = "备份镜像";
                    break;
                case BackupModeType.VerityBand:
                    operateLogStr = "校验镜像";
                    break;
            }
            BackupTaskOperateDocuments backupTaskOperate = BackupLogs.FirstOrDefault(t => t.BackupTaskDatas.Any(i => i.BackupTask_Guid == task_Guid));
            if (backupTaskOperate != null)
            {
                BackupTaskData backupTaskData = backupTaskOperate.BackupTaskDatas.FirstOrDefault(t => t.BackupTask_Guid == task_Guid);
                if (backupTaskData != null)
                {
                    // The label is taken from the extent type stored on the record, not from an
                    // argument.
                    string backupExtentType = backupTaskData.BackupExtentType == BackupExtentType.ByFull ? "完整备份" : "增量备份";
                    if (Failed_path != null)
                    {
                        backupExtentType = "大镜像备份";
                    }
                    BackupTaskDataDetail operateData = new BackupTaskDataDetail(DateTime.Now, operateLogStr, "失败", failed_Cause.ToString(), null, "", backupExtentType);
                    backupTaskData.BackupTaskDataDetails.Add(operateData);
                    SaveBackupLogsToFile();
                }
                else
                {
                    string backupExtentType = "完整备份";
                    if (Failed_path != null)
                    {
                        backupExtentType = "大镜像备份";
                    }
                    BackupTaskDataDetail backupTaskDataDetail = new BackupTaskDataDetail(DateTime.Now, operateLogStr, "失败", failed_Cause.ToString(), null, "", backupExtentType);
                    backupTaskData = new BackupTaskData(task_Guid, BackupTaskType.UserCustomBackup, "", backupFile_Path, backup_size, Utils.GetFileCreationTime(backupFile_Path), DateTime.Now, new List<BackupTaskDataDetail>());
                    backupTaskData.BackupTaskDataDetails.Add(backupTaskDataDetail);
                    backupTaskOperate.BackupTaskDatas.Add(backupTaskData);
                    SaveBackupLogsToFile();
                }
            }
            else
            {
                // A new group is given the backup file path and a UserCustomBackup record carrying
                // the given size.
                backupTaskOperate = new BackupTaskOperateDocuments(Guid.NewGuid().ToString("N"), OperateLogType.CreateBackupFile, backupFile_Path);
                BackupTaskData backupTask = new BackupTaskData(task_Guid, BackupTaskType.UserCustomBackup, "", backupFile_Path, backup_size, Utils.GetFileCreationTime(backupFile_Path), DateTime.Now, new List<BackupTaskDataDetail>());
                string backupExtentType = "完整备份";
                if (Failed_path != null)
                {
                    backupExtentType = "大镜像备份";
                }
                BackupTaskDataDetail backupTaskDataDetail = new BackupTaskDataDetail(DateTime.Now, operateLogStr, "失败", failed_Cause.ToString(), null, "", backupExtentType);
                backupTask.BackupTaskDataDetails.Add(backupTaskDataDetail);
                backupTaskOperate.BackupTaskDatas.Add(backupTask);
                BackupLogs.Add(backupTaskOperate);

            }
            SaveBackupLogsToFile();
        }

        /// <summary>
        /// Adds an entry of the operation to the group holding the task's record; a task with no
        /// record yet gets a new group, opened by this operation. The log is saved.
        /// </summary>
        public void AddBackupLog(string task_Guid, OperateLogType operateLogType, OperateDetailInfo operateDetailInfo)
        {
            // Content holds the enum name of the log type, for example the text "CreateBackupFile"
            // for that value.
            var operateTypeInfo = new OperateTypeInfo { OperateLog_Type = operateLogType, OperateDetailInfo = operateDetailInfo, Content = operateLogType.ToString() };
            BackupTaskOperateDocuments backupTaskOperate = BackupLogs.FirstOrDefault(t => t.BackupTaskDatas.Any(i => i.BackupTask_Guid == task_Guid));
            if (backupTaskOperate == null)
            {
                // operateDetailInfo is read only when a new group is needed, so a null value
                // throws only for a task that no group holds.
                string path = operateDetailInfo.BackUpFile_Path;
                // OperateTypeInfos is set up here, so a group created by this method can take
                // operation entries at once.
                backupTaskOperate = new BackupTaskOperateDocuments(Guid.NewGuid().ToString("N"), operateLogType, path) { OperateTypeInfos = new List<OperateTypeInfo>() };
                backupTaskOperate.BackupTaskDatas.Add(new BackupTaskData(task_Guid, operateDetailInfo.BackupTask_Type, operateDetailInfo.BackupTask_Name, path, operateDetailInfo.BackUpFile_Size, Utils.GetFileCreationTime(path), DateTime.Now, new List<BackupTaskDataDetail>()));
                BackupLogs.Add(backupTaskOperate);
            }
            // The operation entry goes on the group, not on a task record, so the record's own
            // detail list stays unchanged.
            backupTaskOperate.OperateTypeInfos.Add(operateTypeInfo);
            SaveBackupLogsToFile();
        }
        public bool DeleteBackupLog(string task_Guid)
        {
            return true;
        }
        public void SaveBackupLogsToFile()
        {
            // Serializes through the BackupLogs getter, so empty groups are pruned before writing.
            // The whole file is overwritten each time, and WriteAllText throws if the folder does
            // not exist.
            File.WriteAllText(BackupLogListPath, JsonConvert.SerializeObject(BackupLogs));
        }

        /// <summary>
        /// Reads the log of the current backup folder; a folder without one has an empty log.
        /// </summary>
        public void ReadBackupLogsFromFile()
        {
            // The setter swaps in a new collection object, so anything holding the old collection
            // keeps the old contents.
            BackupLogs = new ObservableCollection<BackupTaskOperateDocuments>(ReadLogData<BackupTaskOperateDocuments>(BackupLogListPath));
        }

        private List<T> ReadLogData<T>(string key)
        {
            // The key is used as a file path. When no file exists there, an empty list is returned
            // and nothing is read.
            return File.Exists(key) ? JsonConvert.DeserializeObject<List<T>>(File.ReadAllText(key)) : new List<T>();
        }




        private void ClearBackupLog()
        {
        }
    }
}
