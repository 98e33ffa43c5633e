/*
 * Describes a clone request. The message lists the disks involved and, for each partition, a
 * source and a target location, plus a repair-boot flag. The EFI variant adds an EFI flag and
 * target EFI settings. DataMember members carry snake_case wire names, while IgnoreDataMember
 * members hold settings kept beside the message for serializers that honor that attribute to skip.
 * Progress is reported as bytes copied plus the offset of the partition being copied.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Only the first three properties have wire names; the rest are local state that travels with
    /// the object, not with the message.
    /// </summary>
    public class ClonePipeMsgInfo
    {
        [DataMember(Name = "is_repair_boot")]
        public bool Is_repair_boot { get; set; }

        [DataMember(Name = "disk_infos")]
        public List<CloneDiskInfo> Disk_infos { get; set; }

        [DataMember(Name = "part_infos")]
        public List<ClonePartitionInfo> Part_infos { get; set; }

        /// <summary>
        /// The settings of a partition clone as the clone page gathers them; the clone itself is
        /// described by ProcessEntity.
        /// </summary>
        [IgnoreDataMember]
        public bool IsAllocatableSpaceToPartition { get; set; }

        [IgnoreDataMember]
        public bool IsAllocatableOrTotalSpaceConverToG { get; set; }

        [IgnoreDataMember]
        public bool IsMbrtoGpt { get; set; }

        [IgnoreDataMember]
        public bool IsAllowCancelCloneProcess { get; set; }

        [IgnoreDataMember]
        public bool IsUEFIBootMode { get; set; }

        [IgnoreDataMember]
        public ProcessInfo ProcessEntity { get; set; }

        /// <summary>
        /// Kept as a plain int, so the caller decides what each value stands for.
        /// </summary>
        [IgnoreDataMember]
        public int PartitionStyle { get; set; }

        [IgnoreDataMember]
        public bool IsGPTToMBRCanClone { get; set; }

        /// <summary>
        /// The source volume.
        /// </summary>
        [IgnoreDataMember]
        public string FilePath { get; set; }
    }


    /// <summary>
    /// Carries the same disk and partition lists as ClonePipeMsgInfo, but replaces the local-only
    /// fields with an EFI creation flag and its target settings.
    /// </summary>
    public class NewSystemClonePipeMsgInfo
    {
        [DataMember(Name = "is_repair_boot")]
        public bool Is_repair_boot { get; set; }

        [DataMember(Name = "is_create_EFI")]
        public bool Is_create_EFI { get; set; }

        [DataMember(Name = "disk_infos")]
        public List<CloneDiskInfo> Disk_infos { get; set; }

        [DataMember(Name = "part_infos")]
        public List<ClonePartitionInfo> Part_infos { get; set; }

        [DataMember(Name = "target_efi")]
        public CreateTargetEFIInfo Target_efi { get; set; }
    }

    /// <summary>
    /// One disk entry; partition source and target entries point at disks through their own
    /// Disk_index fields.
    /// </summary>
    public class CloneDiskInfo
    {
        [DataMember(Name = "disk_index")]
        public int Disk_index { get; set; }

        [DataMember(Name = "disk_path")]
        public string Disk_path { get; set; }

        [DataMember(Name = "init_state")]
        public InitDiskTableState Init_state { get; set; }

        [DataMember(Name = "sector_size")]
        public long Sector_size { get; set; }
    }


    /// <summary>
    /// One partition step: Source_info says where to read from, Target_info where to write, and
    /// Other_op_info details the extra step that Is_other_op turns on.
    /// </summary>
    public class ClonePartitionInfo
    {
        [DataMember(Name = "filesys_type")]
        public FileSystemType Filesys_type { get; set; }


        [DataMember(Name = "part_state")]
        public PartState Part_state { get; set; }


        [DataMember(Name = "source_info")]
        public SourcePartitionInfo Source_info { get; set; }

        [DataMember(Name = "target_info")]
        public TargetPartitionInfo Target_info { get; set; }

        [DataMember(Name = "is_other_op")]
        /// <summary>
        /// 是否存在其他操作(恢复的时候要删除存在的分区再创建)
        /// </summary>
        public bool Is_other_op { get; set; }

        [DataMember(Name = "other_op_info")]
        public OtherOPInfo Other_op_info { get; set; }

    }

    public class SourcePartitionInfo
    {
        [DataMember(Name = "disk_index")]
        public int Disk_index { get; set; }

        [DataMember(Name = "offset")]
        public long Offset { get; set; }

        /// <summary>
        /// Offset is a long but this size is a double, so whole byte counts stay exact only up to
        /// 2^53.
        /// </summary>
        [DataMember(Name = "total_bytes")]
        /// <summary>
        /// 总大小，单位byte
        /// </summary>
        public double Total_bytes { get; set; }


        [DataMember(Name = "volume_path")]
        /// <summary>
        /// 卷盘符路径
        /// </summary>
        public string Volume_path { get; set; }
    }

    /// <summary>
    /// Same layout as the source location, plus a letter string for the resulting volume.
    /// </summary>
    public class TargetPartitionInfo
    {
        [DataMember(Name = "disk_index")]
        public int Disk_index { get; set; }

        [DataMember(Name = "offset")]
        public long Offset { get; set; }

        [DataMember(Name = "target_letter")]
        public string Target_letter { get; set; }

        [DataMember(Name = "total_bytes")]
        /// <summary>
        /// 总大小，单位byte
        /// </summary>
        public double Total_bytes { get; set; }
    }

    /// <summary>
    /// Is_delete_exists marks that an existing partition is removed before the new one is created.
    /// </summary>
    public class OtherOPInfo
    {
        [DataMember(Name = "is_delete_exists")]
        public bool Is_delete_exists { get; set; }


        [DataMember(Name = "origin_part_type")]
        public OriginPartitionType Origin_part_type { get; set; }
    }

    /// <summary>
    /// With no DataMember names, a serializer that uses member names writes these lowercase names
    /// as they stand.
    /// </summary>
    public class CloneProgressInfo
    {

        public long copyed_bytes { get; set; }

        public long copy_part_offset { get; set; }
    }
}
