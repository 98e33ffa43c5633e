namespace WindowsPartitionManager.Models
{
    public class OperateTypeInfo
    {
        /// <summary>
        /// Tells which OperateDetailInfo fields apply to this entry.
        /// </summary>
        public OperateLogType OperateLog_Type
        {
            get;
            set;
        }

        public OperateDetailInfo OperateDetailInfo
        {
            get;
            set;
        }

        /// <summary>
        /// The operation the entry records, by name (e.g. "CreateBackupTask"); picks how it is shown.
        /// </summary>
        public string Content
        {
            get;
            set;
        }
    }
}
