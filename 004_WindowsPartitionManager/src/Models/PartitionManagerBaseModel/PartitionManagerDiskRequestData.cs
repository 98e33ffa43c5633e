/*
 * Abstract base for the disk request models. It holds the disk path, disk index and partition
 * table type, which each derived request inherits alongside its own operation info.
 */
using System.Runtime.Serialization;

namespace WindowsPartitionManager.Models.PartitionManagerBaseModel
{
    public abstract class PartitionManagerDiskRequestData
    {
        [DataMember(Name = "disk_path")]
        public string Disk_path { get; set; }

        [DataMember(Name = "disk_index")]
        public int Disk_index { get; set; }

        [DataMember(Name = "dpt_type")]
        public PartitionTableType Dpt_type { get; set; }
    }
}
