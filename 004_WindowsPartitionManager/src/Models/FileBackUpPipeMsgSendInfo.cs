/*
 * Forms the request sent over a backup pipe: the backup and session it belongs to, the backup file
 * path, the source paths to include and the compression level. Every member is a plain get/set
 * over a private field. The class keeps no rules of its own, so the caller must fill in valid
 * values.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using WindowsPartitionManager.Common;

namespace WindowsPartitionManager.Models
{
    public class FileBackUpPipeMsgSendInfo
    {

        
        private string Backup_guid_;
        /// <summary>
        /// Both GUIDs are held as plain strings, so their format is never checked here.
        /// </summary>
        [DataMember(Name = "backup_guid")]
        public string Backup_guid
        {
            get
            {
                
                return Backup_guid_;
            }
            set
            {
                
                Backup_guid_ = value;
            }
        }
        private string Session_guid_;
        [DataMember(Name = "session_guid")]
        public string Session_guid
        {
            get
            {
                
                return Session_guid_;
            }
            set
            {
               
                Session_guid_ = value;
            }
        }
        private string Backup_file_path_;
        [DataMember(Name = "backup_file_path")]
        public string Backup_file_path
        {
            get
            {
                
                return Backup_file_path_;
            }
            set
            {
               
                Backup_file_path_ = value;
            }
        }
        private List<string> Source_paths_;
        /// <summary>
        /// Null unless assigned. The getter hands back the same list reference the caller set
        /// rather than a copy, so later edits to that list show up here.
        /// </summary>
        [DataMember(Name = "source_paths")]
        public List<string> Source_paths
        {
            get
            {
               
                return Source_paths_;
            }
            set
            {
                
                Source_paths_ = value;
            }
        }
        private int Compression_level_;
        /// <summary>
        /// Stored as given with no range check; zero is the value until set.
        /// </summary>
        [DataMember(Name = "compression_level")]
        public int Compression_level
        {
            get
            {
                
                return Compression_level_;
            }
            set
            {
               
                Compression_level_ = value;
            }
        }



    }
}
