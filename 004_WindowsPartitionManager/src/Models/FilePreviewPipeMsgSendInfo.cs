/*
 * Forms a preview request sent over a pipe. It names the backup file to open and the directory
 * inside it to list, as two plain string properties that are null until set.
 */
using System.Runtime.Serialization;

namespace WindowsPartitionManager.Models
{
    public class FilePreviewPipeMsgSendInfo
    {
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
        private string Query_dir_;
        [DataMember(Name = "query_dir")]
        public string Query_dir
        {
            get
            {
                return Query_dir_;
            }
            set
            {
                Query_dir_ = value;
            }
        }



    }
}
