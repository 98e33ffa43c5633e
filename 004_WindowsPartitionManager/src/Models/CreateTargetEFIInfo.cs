/*
 * Holds a disk index, a long offset and a double byte total; DataMember attributes give their keys
 * as disk_index, offset and total_bytes.
 */
namespace WindowsPartitionManager.Models
{
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Json;

    /// <summary>
    /// Json反序列化转换类
    /// </summary>
    public class CreateTargetEFIInfo
    {
        [DataMember(Name = "disk_index")]
        public int Disk_index { get; set; }

        [DataMember(Name = "offset")]
        public long Offset { get; set; }

        [DataMember(Name = "total_bytes")]
        public double Total_bytes { get; set; }
    }
}
