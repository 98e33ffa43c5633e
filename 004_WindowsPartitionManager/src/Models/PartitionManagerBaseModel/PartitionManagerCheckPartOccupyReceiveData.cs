using System.Collections.Generic;
using Newtonsoft.Json;

namespace WindowsPartitionManager.Models.PartitionManagerBaseModel
{
    //partition_manager_check_part_occupy接口接收模型
    public class PartitionManagerCheckPartOccupyReceiveData
    {
        /// <summary>
        /// The key names in the JsonProperty attributes are what the backend reply must contain;
        /// renaming the C# property does not change them.
        /// </summary>
        [JsonProperty("volume_path")]
        public string Volume_path { get; set; }

        /// <summary>
        /// Missing keys leave bools at false.
        /// </summary>
        [JsonProperty("is_occupied")]
        public bool Is_occupied { get; set; }

        [JsonProperty("is_vmemory_partition")]
        public bool Is_vmemory_partition { get; set; }

        /// <summary>
        /// The answer a task dialog gets (not part of the reply): whether the check ran, and the
        /// occupied volumes.
        /// </summary>
        [JsonIgnore]
        public bool CheckStatus { get; set; }

        [JsonIgnore]
        public List<CheckPartOccupyVmemoryData> OccupyExcdata { get; set; } = new List<CheckPartOccupyVmemoryData>();
    }
}
