/*
 * Declares plain message classes that bundle disk, partition, clone and migration details into
 * single objects. They hold only auto-properties, with no logic or validation, so every unset
 * property keeps its type's default: null for strings and model references, zero for numbers,
 * false for flags.
 */
namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Holds an old and a new disk/partition pair, and nothing here ties the pairs together, so the
    /// caller must fill them consistently.
    /// </summary>
    public class CommonMsg
    {
        public Models.DiskInfo Disk_info_old { get; set; }
        public Models.PartitionInfo Volume_info_old { get; set; }
        public Models.DiskInfo Disk_info_new { get; set; }
        public Models.PartitionInfo Volume_info_new { get; set; }
    }

    public class PrimaryConvertLogicalMsg
    {
        public string Disk_id { get; set; }
        public Models.PartitionInfo Last_part_info { get; set; }
        public Models.PartitionInfo Target_part_info { get; set; }
        public Models.PartitionInfo Target_part_info_new { get; set; }
    }


    public class RevisePartInfo
    {
        public string Volume_id { get; set; }
        public Models.FileSystemType Filesys_type { get; set; }
        /// <summary>
        /// Start offsets are whole-number longs, while the sizes are doubles and may carry
        /// fractions. The code fixes no unit for either.
        /// </summary>
        public long Source_start_offset { get; set; }
        public double Source_part_size { get; set; }
        public long Target_start_offset { get; set; }
        public double Target_part_size { get; set; }
        public string Target_part_letter { get; set; }
        public string Target_part_label { get; set; }

        public bool Is_Set_Vmemory { get; set; }

        public bool IsCurrProgress { get; set; }

        //是否为系统盘
        public bool IsSystemPartition { get; set; }
    }

    public class StartMigrateMsg
    {
        public string Source_disk_id { get; set; }
        public string Target_disk_id { get; set; }
        public double Source_compress_size { get; set; }
        public bool Is_win7 { get; set; }
        public bool Is_os64 { get; set; }
        //源碟是否GPT分区表
        public Models.PartitionTableType Source_disk_type { get; set; }
    }

    /// <summary>
    /// The source is given by disk id, partition id and start offset, while the target adds a
    /// length but gives no source length.
    /// </summary>
    public class PartitionCloneMsg
    {
        public string Source_disk_id { get; set; }
        public string Source_partition_id { get; set; }
        public long Source_start_offset { get; set; }
        public string Target_disk_id { get; set; }
        public string Target_partition_id { get; set; }
        public long Target_start_offset { get; set; }
        public double Target_part_length { get; set; }
        public bool Is_exsiting { get; set; }
        public bool Is_mainpartition { get; set; }
    }

    /// <summary>
    /// The source disk is named only by id, but the target is carried as a full DiskInfo object.
    /// </summary>
    public class DiskCloneMsg
    {
        public string Source_disk_id { get; set; }
        public Models.DiskInfo Target_disk_info { get; set; }

    }



}
