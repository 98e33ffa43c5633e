/*
 * Reads an install progress message whose only field, the percentage key, deserializes to an int.
 */
using Newtonsoft.Json;

namespace WindowsPartitionManager.Models
{
    public class WinToGoInstallPipMsgReceiveInfo
    {
        /// <summary>
        /// 创建成功返回百分比 "Stauts":7,"Message":"100"
        /// </summary>
        [JsonProperty("percentage")]
        public int Percentage { get; set; }
    }
}
