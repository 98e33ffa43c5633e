/*
 * Request body for formatting a partition. It pairs the inherited disk fields with nested info
 * naming the target partition and whether to quick format.
 */
using System.Runtime.Serialization;

namespace WindowsPartitionManager.Models.PartitionManagerBaseModel
{
    public class PartitionManagerFormatPartitionData : PartitionManagerDiskRequestData
    {
        [DataMember(Name = "other_op_info")]
        public PartitionManagerFormatPartitionOperationInfo Other_op_info { get; set; }
    }

    public class PartitionManagerFormatPartitionOperationInfo
    {
        [DataMember(Name = "is_quick_format")]
        public bool Is_quick_format { get; set; } = true;

        [DataMember(Name = "target_part_info")]
        public PartitionInfo Target_part_info { get; set; }
    }
}
