using System;

namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// One line of a backup task's log: what was done, when, and how it ended.
    /// </summary>
    public class BackupTaskDataDetail
    {
        public BackupTaskDataDetail()
        {
        }

        public BackupTaskDataDetail(DateTime operate_Time, string operate_Log, string operate_Result, string failed_Cause)
        {
            Operate_Time = operate_Time;
            Operate_Log = operate_Log;
            Operate_Result = operate_Result;
            Failed_Cause = failed_Cause;
        }

        public BackupTaskDataDetail(DateTime operate_Time, string operate_Log, string operate_Result, string failed_Cause, string restore_Path, string completeness, string backup_Extent)
            : this(operate_Time, operate_Log, operate_Result, failed_Cause)
        {
            Restore_Path = restore_Path;
            Completeness = completeness;
            Backup_Extent = backup_Extent;
        }

        public DateTime Operate_Time { get; set; }

        public string Operate_Log { get; set; }

        public string Operate_Result { get; set; }

        public string Failed_Cause { get; set; }

        public string Restore_Path { get; set; }

        public string Completeness { get; set; }

        public string Backup_Extent { get; set; }
    }
}
