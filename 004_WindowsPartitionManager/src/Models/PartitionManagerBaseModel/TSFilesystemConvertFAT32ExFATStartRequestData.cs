/*
 * Start request for a FAT32/exFAT conversion that locates the partition by device id, offset and
 * size.
 */
using System.Runtime.Serialization;

namespace WindowsPartitionManager.Models.PartitionManagerBaseModel
{
    public class TSFilesystemConvertFAT32ExFATStartRequestData
    {
        /// <summary>
        /// Source and target types are raw ints here, unlike the FileSystemType enum used by the
        /// scan and start-convert requests.
        /// </summary>
        [DataMember(Name = "source_type")]
        public int Source_type { get; set; }

        [DataMember(Name = "target_type")]
        public int Target_type { get; set; }

        [DataMember(Name = "device_id")]
        public string Device_id { get; set; }

        [DataMember(Name = "partition_offset")]
        public long Partition_offset { get; set; }

        [DataMember(Name = "partition_size")]
        public long Partition_size { get; set; }
    }
}
