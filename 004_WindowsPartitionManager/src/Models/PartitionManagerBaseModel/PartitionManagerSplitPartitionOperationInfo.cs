/*
 * Groups the inputs of a split: the partition being split, an interval size, and the partition to
 * create, each tagged with an explicit key name.
 */
using System.Runtime.Serialization;

namespace WindowsPartitionManager.Models.PartitionManagerBaseModel
{
    public class PartitionManagerSplitPartitionOperationInfo
    {
        [DataMember(Name = "split_part_info")]
        public PartitionInfo Split_part_info { get; set; }

        [DataMember(Name = "interval_size")]
        public long Interval_size { get; set; }

        [DataMember(Name = "create_part_info")]
        public PartitionInfo Create_part_info { get; set; }
    }
}
