/*
 * Start-convert request that locates the partition by device id plus offset instead of a partition
 * id, and gives only the target FileSystemType.
 */
using System.Runtime.Serialization;

namespace WindowsPartitionManager.Models.PartitionManagerBaseModel
{
    public class TSFilesystemConvertStartConvertRequestData
    {
        [DataMember(Name = "target_type")]
        public FileSystemType Target_type { get; set; }

        [DataMember(Name = "partition_offset")]
        public long Partition_offset { get; set; }

        [DataMember(Name = "device_id")]
        public string Device_id { get; set; }
    }
}
