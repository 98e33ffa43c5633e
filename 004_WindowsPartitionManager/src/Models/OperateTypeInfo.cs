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
    }
}
