/*
 * Models a disk-initialization request: the disk's path plus a nested options object, whose only
 * flag selects MBR.
 */
using System.Runtime.Serialization;
using System.Security.Policy;

namespace WindowsPartitionManager.Models.PartitionManagerBaseModel
{   
    
    /// <summary>
    /// 卷初始化附加信息
    /// </summary>
    public class InitDiskOtherOpenInfo
    {
        /// <summary>
        /// Serialized as is_mbr; chooses the MBR partition style.
        /// </summary>
        [DataMember(Name = "is_mbr")]
        public bool Is_mbr { get; set; }
    }
    /// <summary>
    /// 卷初始化
    /// </summary>
    public class PartitionManagerInitDiskModel
    {
        [DataMember(Name = "disk_path")]
        public string Disk_path { get; set; }

        /// <summary>
        /// Nested object serialized as other_op_info, carrying the MBR flag.
        /// </summary>
        [DataMember(Name = "other_op_info")]
        public InitDiskOtherOpenInfo Other_op_info { get; set; }
    }
}
