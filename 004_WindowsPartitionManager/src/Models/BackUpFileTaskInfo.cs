/*
 * Describes a file backup task as a JSON record: the selected items' total size and count, the
 * target folder, and the details sent over the pipe.
 */
using Newtonsoft.Json;
using System;
using System.Security.Cryptography;

namespace WindowsPartitionManager.Models
{
    [Serializable]
    public class BackUpFileTaskInfo
    {
        /// <summary>
        /// The JSON key strings are fixed, so renaming a property in code still reads and writes
        /// the same keys.
        /// </summary>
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

        [JsonProperty("TargetDir")]
        public string TargetDir
        {
            get;
            set;
        }

        [JsonProperty("FileBackUp_PipeMsg_SendInfo")]
        public FileBackUpPipeMsgSendInfo FileBackUp_PipeMsg_SendInfo
        {
            get;
            set;
        }
    }
}
