/*
 * Request body for resizing or moving partitions. The inherited disk fields locate the disk, and
 * the nested info holds a list of entries. Each entry gives a volume path, a file system type, and
 * a source and target start offset and size.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace WindowsPartitionManager.Models.PartitionManagerBaseModel
{
    public class PartitionManagerResizeMovePartitionData : PartitionManagerDiskRequestData
    {
        [DataMember(Name = "other_op_info")]
        public PartitionManagerResizeMoveOperationInfo Other_op_info { get; set; }
    }

    public class PartitionManagerResizeMoveOperationInfo
    {
        /// <summary>
        /// Being a list, one request can describe several partitions at once; a null or empty list
        /// carries no partition entries.
        /// </summary>
        [DataMember(Name = "resize_parts")]
        public List<PartitionManagerResizePartInfo> Resize_parts { get; set; }
    }

    public class PartitionManagerResizePartInfo
    {
        [DataMember(Name = "volume_path")]
        public string Volume_path { get; set; }

        [DataMember(Name = "filesys_type")]
        public FileSystemType Filesys_type { get; set; }

        /// <summary>
        /// Offsets are typed long while the paired sizes are double, so start and size values use
        /// different numeric types.
        /// </summary>
        [DataMember(Name = "source_start_offset")]
        public long Source_start_offset { get; set; }

        [DataMember(Name = "source_part_size")]
        public double Source_part_size { get; set; }

        [DataMember(Name = "target_start_offset")]
        public long Target_start_offset { get; set; }

        [DataMember(Name = "target_part_size")]
        public double Target_part_size { get; set; }
    }
}
