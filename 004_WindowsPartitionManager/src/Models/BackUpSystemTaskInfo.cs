/*
 * Describes a system backup task as a JSON record: the selected items' total size and count, the
 * target folder, the Windows version string, a check-only flag and the pipe message details.
 */
using Newtonsoft.Json;

namespace WindowsPartitionManager.Models
{
    public class BackUpSystemTaskInfo
    {
        [JsonProperty("TotalItemSize")]
        public double TotalItemSize
        {
            get;
            set;
        }

        [JsonProperty("TotalSelectCount")]
        public int TotalSelectCount
        {
            get;
            set;
        }

        [JsonProperty("TargetDirPath")]
        public string TargetDirPath
        {
            get;
            set;
        }

        [JsonProperty("WindowsVersion")]
        public string WindowsVersion
        {
            get;
            set;
        }

        /// <summary>
        /// The initializer sets this to true, so an object built in code, or read from JSON that
        /// lacks this key, keeps true.
        /// </summary>
        [JsonProperty("IsOnlyCheckSystem")]
        public bool IsOnlyCheckSystem
        {
            get;
            set;
        } = true;

        /// <summary>
        /// This is the same message type the disk-or-partition task uses, stored under its own key.
        /// </summary>
        [JsonProperty("BackupSystem_PipeMsg_SendInfo")]
        public DiskBackUpPipeMsgSendInfo BackupSystem_PipeMsg_SendInfo
        {
            get;
            set;
        }
    }
}
