/*
 * Defines the message shapes passed over a pipe for backup verification, backup preview and disk
 * restore. Send types carry a request, mainly a backup file path, while Receive types carry
 * progress counters or the disk layout found in a backup. Each property carries a snake_case
 * DataMember name. Preview replies nest disks and then partitions, and restore requests nest
 * target disks and then partitions, with no logic or shared state in any class.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;
namespace WindowsPartitionManager.Models
{
    public class BackUpVerifyPipeMsgSendInfo
    {
        [DataMember(Name = "backup_file_path")]
        public string Backup_file_path { get; set; }
    }
    /// <summary>
    /// File-level verification progress: when Total_verify_size is nonzero, Current_verify_size
    /// over it gives the fraction done, so 50 of 200 is 25%.
    /// </summary>
    public class FileBackUpVerifyPipeMsgReceiveInfo
    {
        [DataMember(Name = "current_verify_size")]
        public long Current_verify_size { get; set; }

        [DataMember(Name = "total_verify_size")]
        public long Total_verify_size { get; set; }
    }
    /// <summary>
    /// Disk-level verification progress, using the same pairing of a running count and a total
    /// under different keys.
    /// </summary>
    public class DiskBackUpVerifyPipeMsgReceiveInfo
    {
        [DataMember(Name = "chk_size")]
        public long Chk_size { get; set; }

        [DataMember(Name = "chk_total_size")]
        public long Chk_total_size { get; set; }
    }

    public class DiskPreviewPipeMsgSendInfo
    {
        [DataMember(Name = "backup_file_path")]
        public string Backup_File_Path { get; set; }
    }
    public class DiskPreviewPipeMsgReceiveInfo
    {
        [DataMember(Name = "disks")]
        public List<PreviewDiskInfo> Disks { get; set; }
    }

    /// <summary>
    /// One disk read from the backup; the disk_md5 key here also appears in RestoreDiskInfo.
    /// </summary>
    public class PreviewDiskInfo
    {
        [DataMember(Name = "dpt_type")]
        public PartitionTableType Dpt_type { get; set; }
        [DataMember(Name = "disk_size")]
        public long Disk_size { get; set; }
        [DataMember(Name = "disk_name")]
        public string Disk_name { get; set; }
        [DataMember(Name = "disk_md5")]
        public string Disk_md5 { get; set; }
        [DataMember(Name = "parts")]
        public List<PreviewPartitionInfo> Parts { get; set; }
    }
    public class PreviewPartitionInfo
    {
        /// <summary>
        /// Drive letter
        /// </summary>
        [DataMember(Name = "drive_letter")]
        public string Drive_letter { get; set; }
        [DataMember(Name = "part_offset")]
        public long Part_offset { get; set; }
        [DataMember(Name = "used_size")]
        public long Used_size { get; set; }
        [DataMember(Name = "part_size")]
        public long Part_size { get; set; }
        [DataMember(Name = "part_name")]
        public string Part_name { get; set; }
        [DataMember(Name = "windows_version")]
        public string Windows_version { get; set; }

        /// <summary>
        /// This is the only property with a lowercase name, so code must refer to it as
        /// filesys_type.
        /// </summary>
        [DataMember(Name = "filesys_type")]
        public FileSystemType filesys_type { get; set; }

        [DataMember(Name = "partition_type")]
        public PartitionType Partition_type { get; set; }

        [DataMember(Name = "origin_partition_type")]
        public OriginPartitionType Origin_partition_type { get; set; }

        [DataMember(Name = "bitlocker_status")]
        public bool Bitlocker_status { get; set; }
    }

    /// <summary>
    /// A restore request made of the backup path plus one RestoreDiskInfo per target disk.
    /// </summary>
    public class DiskRestorePipeMsgSendInfo
    {
        [DataMember(Name = "backup_file_path")]
        public string Backup_file_path { get; set; }

        [DataMember(Name = "disk_infos")]
        public List<RestoreDiskInfo> Disk_infos { get; set; }
    }

    public class RestoreDiskInfo
    {
        [DataMember(Name = "disk_md5")]
        public string Disk_md5 { get; set; }
        [DataMember(Name = "target_disk_path")]
        public string Target_disk_path { get; set; }
        [DataMember(Name = "target_sector_size")]
        public long Target_sector_size { get; set; }

        [DataMember(Name = "init_disk_type")]
        public InitDiskTableState Init_disk_type { get; set; }

        [DataMember(Name = "is_repair_boot")]
        public bool Is_repair_boot { get; set; }

        /// <summary>
        /// No list property has an initializer, so each one stays null until it is set or filled by
        /// deserialization.
        /// </summary>
        [DataMember(Name = "target_del_part_offsets")]
        public List<long> Target_del_part_offsets { get; set; }

        [DataMember(Name = "part_infos")]
        public List<RestorePartitionInfo> Part_infos { get; set; }
    }
}
