using Newtonsoft.Json;

namespace WindowsPartitionManager.Models.PartitionManagerBaseModel
{
    /// <summary>
    /// 分区操作进度信息模型
    /// </summary>
    public class PartitionManagerExecuteProgressInfo
    {
        /// <summary>
        /// 整理进度百分比
        /// </summary>
        [JsonProperty("percentage")]
        public int Percentage { get; set; }

        /// <summary>
        /// 阶段
        /// </summary>
        [JsonProperty("stage")]
        public string Stage_Str { get; set; }

        /// <summary>
        /// 阶段完成度
        /// </summary>
        [JsonProperty("stage_percentage")]
        public int Stage_Percentage { get; set; }

        /// <summary>
        /// 已完成字节数
        /// </summary>
        [JsonProperty("completed_bytes")]
        public long Completed_Bytes { get; set; }

        /// <summary>
        /// 总字节数
        /// </summary>
        [JsonProperty("total_bytes")]
        public long Total_Bytes { get; set; }

        /// <summary>
        /// 当前操作次序
        /// </summary>
        [JsonProperty("part_index")]
        public int Part_Index { get; set; }

        /// <summary>
        /// 操作总次数
        /// </summary>
        [JsonProperty("part_count")]
        public int Part_Count { get; set; }


        /// <summary>
        /// 状态
        /// </summary>
        [JsonProperty("state")]
        public string State_Str { get; set; }

    }
}
