/*
 * Request body for deleting a partition. The inherited fields locate the disk, and the nested
 * operation info adds a single offset value, serialized under the key "offset".
 */
using System.Runtime.Serialization;

namespace WindowsPartitionManager.Models.PartitionManagerBaseModel
{
    public class PartitionManagerDeletePartitionData : PartitionManagerDiskRequestData
    {
        [DataMember(Name = "other_op_info")]
        public PartitionManagerDeletePartitionOperationInfo Other_op_info { get; set; }
    }

    public class PartitionManagerDeletePartitionOperationInfo
    {
        [DataMember(Name = "offset")]
        public long Offset { get; set; }
    }
}
