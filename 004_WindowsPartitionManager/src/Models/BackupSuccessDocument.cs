using Newtonsoft.Json;
using System;

namespace WindowsPartitionManager.Models
{
    public class BackupSuccessDocument
    {
        /// <summary>
        /// Holds the owning task's identifier, linking this backup to its operation log.
        /// </summary>
        [JsonProperty("BackupTask_Guid")]
        public string BackupTask_Guid
        {
            get;
            set;
        }
        
        [JsonProperty("Backup_Guid")]
        public string Backup_Guid
        {
            get;
            set;
        }

        [JsonProperty("Backup_Name")]
        public string Backup_Name
        {
            get;
            set;
        }

        /// <summary>
        /// Json.NET writes enums as numbers unless told otherwise, so reordering BackupExtentType
        /// changes meaning of saved records.
        /// </summary>
        [JsonProperty("Backup_Extent")]
        public BackupExtentType Backup_Extent
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable, so a record with no success time loads as null rather than DateTime.MinValue.
        /// </summary>
        [JsonProperty("Backup_Success_Time")]
        public DateTime? Backup_Success_Time
        {
            get;
            set;
        }

        [JsonProperty("BackupFile_Path")]
        public string BackupFile_Path
        {
            get;
            set;
        }

        [JsonProperty("State")]
        public BackupTaskExecuteState State
        {
            get;
            set;
        }

        /// <summary>
        /// The one-step backup settings this backup was made with; given anew after each load.
        /// </summary>
        [JsonIgnore]
        public Configs.OneStepBackupConfig RawConfig
        {
            get;
            set;
        }

        /// <summary>
        /// The version of the backup this document describes.
        /// </summary>
        [JsonProperty("Document")]
        public BackupVersionDocument Document
        {
            get;
            set;
        }

        /// <summary>
        /// The folder of this version inside the backup folder.
        /// </summary>
        [JsonProperty("PathDir")]
        public string PathDir
        {
            get;
            set;
        }
    }
}
