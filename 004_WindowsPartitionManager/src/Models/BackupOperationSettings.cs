/*
 * Plain settings object holding a backup's start time, backup type identifier and backup file
 * path.
 */
using System;

namespace WindowsPartitionManager.Models
{
    public class BackupOperationSettings
    {
        public DateTime StartTime { get; set; }
        public string BackupTypeId { get; set; }
        public string BackupFilePath { get; set; }
    }
}
