/*
 * Request body for splitting a partition, pairing the inherited disk fields with split-specific
 * operation info.
 */
using System.Runtime.Serialization;

namespace WindowsPartitionManager.Models.PartitionManagerBaseModel
{
    public class PartitionManagerSplitPartitionData : PartitionManagerDiskRequestData
    {
        [DataMember(Name = "other_op_info")]
        public PartitionManagerSplitPartitionOperationInfo Other_op_info { get; set; }
    }
}
