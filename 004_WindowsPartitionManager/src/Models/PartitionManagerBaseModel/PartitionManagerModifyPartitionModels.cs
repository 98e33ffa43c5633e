using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace WindowsPartitionManager.Models.PartitionManagerBaseModel
{
    /// <summary>
    /// 修改盘符信息
    /// </summary>
    public class PartitionManagerChangeLetterData : PartitionManagerDiskRequestData
    {
        [DataMember(Name = "other_op_info")]
        /// <summary>
        /// 修改盘符附属信息
        /// </summary>
        public PartitionManagerChangeLetterOperationInfo Other_op_info { get; set; }

        /// <summary>
        /// The partition to show or hide, by its GUID.
        /// </summary>
        [DataMember(Name = "partition_guid")]
        public Guid PartitionGuid { get; set; }

        /// <summary>
        /// Whether every mount point of the volume is meant (hiding removes them all).
        /// </summary>
        [DataMember(Name = "is_all_volumes")]
        public bool IsAllVolumes { get; set; }
    }
    /// <summary>
    /// Carries both the volume path and the partition offset, so the request names the partition in
    /// two ways.
    /// </summary>
    public class PartitionManagerChangeLetterOperationInfo
    {
        /// <summary>
        /// 当前分区的路径
        /// </summary>
        [DataMember(Name = "volume_path")]
        public string Volume_path { get; set; }

        /// <summary>
        /// 目标分区的盘符
        /// </summary>
        [DataMember(Name = "target_letter")]
        public string Target_letter { get; set; }
        /// <summary>
        /// 分区的偏移量
        /// </summary>
        [DataMember(Name = "disk_offset")]
        public long Disk_offset { get; set; }
    }
    /// <summary>
    /// 重新整理分区信息
    /// </summary>
    public class PartitionManagerCheckPartitionData : PartitionManagerDiskRequestData
    {
        /// <summary>
        /// Each request subclass declares its own other_op_info under the same key with a different
        /// shape. Here it is a list of partitions. An empty or null list is sent as it stands.
        /// </summary>
        [DataMember(Name = "other_op_info")]
        public List<PartitionInfo> Other_op_info { get; set; }
    }

    /// <summary>
    /// 分区表类型变换信息
    /// </summary>
    public class PartitionManagerConvertPartitionTypeData : PartitionManagerDiskRequestData
    {
        /// <summary>
        /// 转换分区类型附属信息
        /// </summary>
        [DataMember(Name = "other_op_info")]
        public PartitionManagerConvertPartitionTypeOperationInfo Other_op_info { get; set; }

    }
    /// <summary>
    /// 磁盘附属信息
    /// </summary>
    public class PartitionManagerConvertPartitionTypeOperationInfo
    {
        /// <summary>
        /// 转换选项信息
        /// </summary>
        [DataMember(Name = "convert_opt_info")]
        public PartitionManagerConvertOptionInfo Convert_opt_info { get; set; }
        /// <summary>
        /// 压缩选项信息
        /// </summary>
        [DataMember(Name = "shrink_opt_info")]
        public PartitionManagerResizePartInfo Shrink_opt_info { get; set; }
    }
    /// <summary>
    /// 转换选项信息
    /// </summary>
    public class PartitionManagerConvertOptionInfo
    {
        /// <summary>
        /// 目标分区偏移位置
        /// </summary>
        [DataMember(Name = "target_offset")]
        public long Target_offset { get; set; }
        /// <summary>
        /// 目标分区类型
        /// </summary>
        [DataMember(Name = "target_part_type")]
        public PartitionManagerConvertTargetPartType Target_part_type { get; set; }
    }
    /// <summary>
    /// 创建分区传输信息
    /// </summary>
    public class PartitionManagerCreatePartitionData : PartitionManagerDiskRequestData
    {
        /// <summary>
        /// The content of other_op_info depends on the operation. Here it wraps a single target
        /// partition description.
        /// </summary>
        [DataMember(Name = "other_op_info")]
        public PartitionManagerCreatePartitionOperationInfo Other_op_info { get; set; }
    }
    /// <summary>
    /// 创建分区附属信息
    /// </summary>
    public class PartitionManagerCreatePartitionOperationInfo
    {
        /// <summary>
        /// One PartitionInfo describes the partition to create. A null value is passed through
        /// unchecked.
        /// </summary>
        [DataMember(Name = "target_part_info")]
        public PartitionInfo Target_part_info { get; set; }
    }
}
