/*
 * Request body for merging partitions on one disk. The nested info carries two PartitionInfo
 * values: one for the receiving partition and one for the partition named as merged. Each is
 * serialized under its own snake_case key.
 */
using System.Runtime.Serialization;

namespace WindowsPartitionManager.Models.PartitionManagerBaseModel
{
    public class PartitionManagerMergePartitionData : PartitionManagerDiskRequestData
    {
        [DataMember(Name = "other_op_info")]
        public PartitionManagerMergePartitionOperationInfo Other_op_info { get; set; }
    }

    public class PartitionManagerMergePartitionOperationInfo
    {
        [DataMember(Name = "receiving_part_info")]
        public PartitionInfo Receiving_part_info { get; set; }

        [DataMember(Name = "merged_part_info")]
        public PartitionInfo Merged_part_info { get; set; }
    }
}
