/*
 * Holds the details of one backup or restore operation. Each OperateTypeInfo entry holds one, and
 * BackupTaskOperateDocuments groups those entries by task. It has no JSON key attributes, so
 * Newtonsoft.Json would use the property names as keys.
 */
using System;
using System.Collections.Generic;
using WindowsPartitionManager.Helper;

namespace WindowsPartitionManager.Models
{
    public class OperateDetailInfo
    {
        public string BackupTask_Name
        {
            get;
            set;
        }

        public BackupTaskType BackupTask_Type
        {
            get;
            set;
        }

        public BackupExtentType BackupExtent_Type
        {
            get;
            set;
        }

        public string BackUpFile_Path
        {
            get;
            set;
        }

        public string BackUpFile_Name
        {
            get;
            set;
        }

        /// <summary>
        /// Unlike the task records' double TotalItemSize, this is a whole-number long.
        /// </summary>
        public long BackUpFile_Size
        {
            get;
            set;
        }
        
        /// <summary>
        /// A nullable type keeps "no time recorded" apart from a real time.
        /// </summary>
        public DateTime? Operate_Time
        {
            get;
            set;
        }

        public ErrorCode Failed_Cause
        {
            get;
            set;
        }

        public RestoreModeType RestoreMode_Type
        {
            get;
            set;
        }

        public string Restore_Path
        {
            get;
            set;
        }

        public string BackupOrRestore_Completeness
        {
            get;
            set;
        }

        public string DataDescription
        {
            get;
            set;
        }

        /// <summary>
        /// Nothing initializes this list, so it stays null until assigned, and readers must check
        /// it before iterating.
        /// </summary>
        public List<string> FailedFilePath_Collection
        {
            get;
            set;
        }
    }
}
