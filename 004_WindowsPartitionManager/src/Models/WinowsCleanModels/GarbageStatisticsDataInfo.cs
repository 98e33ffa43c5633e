/*
 * Maps one JSON statistics record, with the fields trash_type, name, size and count, onto typed
 * properties through Newtonsoft's JsonProperty names.
 */
using Newtonsoft.Json;

namespace WindowsPartitionManager.Models.WinowsCleanModels
{
    public class GarbageStatisticsDataInfo
    {
        [JsonProperty("trash_type")]
        public int Trash_Type { get; set; }

        [JsonProperty("name")]
        public string AppName { get; set; }

        [JsonProperty("size")]
        public long TotalSize { get; set; }

        [JsonProperty("count")]
        public int TotalCount { get; set; }
    }
}
