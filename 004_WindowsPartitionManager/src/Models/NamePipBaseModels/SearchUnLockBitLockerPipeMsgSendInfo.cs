/*
 * Serializes to a JSON object with a single "volume_path" string. Under Newtonsoft's default
 * settings, a null Volume_path is written as JSON null rather than left out.
 */
using Newtonsoft.Json;

namespace WindowsPartitionManager.Models.NamePipBaseModels
{
    /// <summary>
    /// 发送信息格式
    /// </summary>
    public class SearchUnLockBitLockerPipeMsgSendInfo
    {

        private string _Volume_path;
        /// <summary>
        /// 加密卷的路径
        /// </summary>
        [JsonProperty("volume_path")]
        public string Volume_path { get { return _Volume_path; } set { _Volume_path = value; } }
    }
}
