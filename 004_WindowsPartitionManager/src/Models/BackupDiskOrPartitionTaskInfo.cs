/*
 * Describes a disk or partition backup task as a JSON record: the selected items' total size and
 * count, the target folder and the pipe message details.
 */
using Newtonsoft.Json;

namespace WindowsPartitionManager.Models
{
    public class BackUpDiskOrPartitionTaskInfo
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

        /// <summary>
        /// This shares its type with the system backup task's message field; only the JSON key
        /// differs.
        /// </summary>
        [JsonProperty("DiskBackup_PipeMsg_SendInfo")]
        public DiskBackUpPipeMsgSendInfo DiskBackup_PipeMsg_SendInfo
        {
            get;
            set;
        }
    }
}
