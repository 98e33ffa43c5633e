using System.Collections.Generic;

namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The lost-partition recovery request: the disks before and after, the partitions to remove,
    /// to create and to copy, and the free space the recovery may extend over (in sectors).
    /// </summary>
    public class ProtobufRecovery
    {
        /// <summary>
        /// The disks before and after the recovery, as JSON.
        /// </summary>
        public string DiskInfos { get; set; }

        public List<DeletePartition> DeletedPartitions { get; set; } = new List<DeletePartition>();

        public List<CreatePartition> CreatedPartitions { get; set; } = new List<CreatePartition>();

        public List<CreateOtherPartition> CreateOtherPartitions { get; set; } = new List<CreateOtherPartition>();

        /// <summary>
        /// The GUIDs of the partitions whose volumes are converted too.
        /// </summary>
        public List<string> ConvertOtherPatitions { get; set; } = new List<string>();

        public double StartOffset { get; set; }

        public double EndOffset { get; set; }
    }
}
