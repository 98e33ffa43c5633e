using System.Collections.Generic;

namespace WindowsPartitionManager.Models
{
    public class BackupTaskOperateDocuments
    {
        public string BackupTask_Guid
        {
            get;
            set;
        }

        public List<OperateTypeInfo> OperateTypeInfos
        {
            get;
            set;
        }

        /// <summary>
        /// The argument is ignored: BackupTask_Guid stays null and OperateTypeInfos stays null
        /// until assigned. A group read from a saved log is made through it.
        /// </summary>
        [Newtonsoft.Json.JsonConstructor]
        public BackupTaskOperateDocuments(string task_Guid)
        {

        }

        /// <summary>
        /// A group of task records for one image, opened by the given operation.
        /// </summary>
        public BackupTaskOperateDocuments(string task_Guid, OperateLogType operateLogType, string backup_FilePath)
        {
            BackupTask_Guid = task_Guid;
            OperateTypeInfos = new List<OperateTypeInfo> { new OperateTypeInfo { OperateLog_Type = operateLogType, Content = operateLogType.ToString() } };
            Backup_FilePath = backup_FilePath;
        }

        public List<BackupTaskData> BackupTaskDatas { get; set; } = new List<BackupTaskData>();

        public string Backup_FilePath { get; set; }
    }
}
