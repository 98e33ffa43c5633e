/*
 * Scan request for a filesystem conversion that names the source and target FileSystemType, the
 * partition by id and letter, and a target total size.
 */
using System.Runtime.Serialization;

namespace WindowsPartitionManager.Models.PartitionManagerBaseModel
{
    public class TSFilesystemConvertScanRequestData
    {
        [DataMember(Name = "source_type")]
        public FileSystemType Source_type { get; set; }

        [DataMember(Name = "target_type")]
        public FileSystemType Target_type { get; set; }

        [DataMember(Name = "partition_id")]
        public string Partition_id { get; set; }

        /// <summary>
        /// Nothing here ties this value to the partition's current size.
        /// </summary>
        [DataMember(Name = "target_total_size")]
        public long Target_total_size { get; set; }

        [DataMember(Name = "letter")]
        public string Letter { get; set; }
    }
}
