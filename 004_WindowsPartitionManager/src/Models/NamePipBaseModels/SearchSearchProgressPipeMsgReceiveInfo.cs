/*
 * Holds one integer read from the JSON key "progress"; if the key is absent, Sreach_Progress stays
 * 0.
 */
using Newtonsoft.Json;

namespace WindowsPartitionManager.Models.NamePipBaseModels
{
    /// <summary>
    /// 查询进度信息
    /// </summary>
    public class SearchSearchProgressPipeMsgReceiveInfo
    {
        private int _Sreach_Progress;
        [JsonProperty("progress")]
        public int Sreach_Progress { get { return _Sreach_Progress; } set { _Sreach_Progress = value; } }
    }
}
