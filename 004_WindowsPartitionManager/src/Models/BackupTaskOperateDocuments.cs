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
        /// until assigned.
        /// </summary>
        public BackupTaskOperateDocuments(string task_Guid)
        {

        }
    }
}
