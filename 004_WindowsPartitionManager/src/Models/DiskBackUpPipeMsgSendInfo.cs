/*
 * Gathers the settings of one backup job together with the disks it covers: identifiers, backup
 * type and attribute, a time, a compression level, paths for the backup file and a base backup
 * file, a split size and a list of BackDiskInfo, each of which holds its own BackPartitionInfo
 * list. Every property is a bare get and set pair over an m_ field, so no value is checked,
 * defaulted or related to another. A caller must fill each field it needs before the object is
 * used.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using System.Runtime.Serialization;


namespace WindowsPartitionManager.Models
{
    public class DiskBackUpPipeMsgSendInfo
    {
        private String m_backup_guid;
        private BackupType m_backup_type;
        private BackUpAttr m_backupAttr;

        private Int64 m_backupTime;
        private Int32 m_compressLevel;

        /// <summary>
        /// This path is kept apart from m_backupFilePath, so a job can name two files, and nothing
        /// here sets or checks either path.
        /// </summary>
        private String m_BaseBackupFilePath;
        private String m_backupFilePath;
        private String m_sessionGuid;

        private Int64 m_fileSpiltSize;

        /// <summary>
        /// This list starts null, so Disk_infos must be assigned before anything enumerates the
        /// disks.
        /// </summary>
        private List<BackDiskInfo> m_diskInfos;

        [DataMember(Name = "backup_guid")]
        public String Backup_guid
        {
            get { return m_backup_guid; }
            set { m_backup_guid = value; }
        }

        [DataMember(Name = "backup_type")]
        public BackupType Backup_type
        {
            get { return m_backup_type; }
            set { m_backup_type = value; }
        }

        [DataMember(Name = "backup_attr")]
        public BackUpAttr Backup_attr
        {
            get { return m_backupAttr; }
            set { m_backupAttr = value; }
        }

        [DataMember(Name = "backup_time")]
        public Int64 Backup_time
        {
            get { return m_backupTime; }
            set { m_backupTime = value; }
        }

        [DataMember(Name = "compress_level")]
        public Int32 Compress_level
        {
            get { return m_compressLevel; }
            set { m_compressLevel = value; }
        }

        [DataMember(Name = "base_backup_file_path")]
        public String Base_backup_file_path
        {
            get { return m_BaseBackupFilePath; }
            set { m_BaseBackupFilePath = value; }
        }

        [DataMember(Name = "backup_file_path")]
        public String Backup_file_path
        {
            get { return m_backupFilePath; }
            set { m_backupFilePath = value; }
        }

        [DataMember(Name = "session_guid")]
        public String Session_guid
        {
            get { return m_sessionGuid; }
            set { m_sessionGuid = value; }
        }

        /// <summary>
        /// The split size is an Int64 like the other size fields, and nothing stops zero or a
        /// negative value.
        /// </summary>
        [DataMember(Name = "file_spilt_size")]
        public Int64 File_spilt_size
        {
            get { return m_fileSpiltSize; }
            set { m_fileSpiltSize = value; }
        }

        [DataMember(Name = "disk_infos")]
        public List<BackDiskInfo> Disk_infos
        {
            get { return m_diskInfos; }
            set { m_diskInfos = value; }
        }
    }
}
