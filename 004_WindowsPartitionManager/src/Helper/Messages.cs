/*
 * Plain data holders: every class here has only public auto-properties and no methods, so they
 * just carry values between callers. Each bool property starts as true, and each StartBurnMsg
 * integer explicitly starts at zero.
 */
using System.Collections.Generic;

namespace WindowsPartitionManager.Helper
{
    public class SetStartDiskMsg
    {
        //系统用的parallel分区的盘符
        public string Target_part_letter { get; set; }
        public bool Is_win7 { get; set; } = true;

        //win8的boot盘的盘符
        public string Target_bootpart_letter { get; set; }
        public bool Is_mbr { get; set; } = true;
        //win8的boot盘id
        public string Target_bootpart_id { get; set; }

        //win7 win10的efi盘id
        public string Target_esp_id { get; set; }

        /// <summary>
        /// Left at 0 when unassigned, which cannot be told apart from an explicit first index.
        /// </summary>
        public int Target_disk_index { get; set; }

        //需要恢复的源分区的盘符
        public string Source_part_letter { get; set; }
    }
    public class DiskCleanMsg
    {
        public string Disk_id { get; set; }
        public bool Is_mbr { get; set; } = true;
    }


    public class DiskOnlineMsg
    {
        public string Disk_id { get; set; }
    }



    public class BackupMsg
    {
        //是否为备份操作，false为还原盘符
        public bool Is_backup { get; set; } = true;
        public bool Is_first { get; set; } = true;
    }


    public class ChekcFileSystemMsg
    {
        public string Disk_id { get; set; }
        /// <summary>
        /// Unsigned, so the offset and size can never be negative.
        /// </summary>
        public ulong Start_offset { get; set; }
        public ulong Part_size { get; set; }
        public int Filesystem_type { get; set; }
    }

    //分区卷号
    public class VolumeNumberGetMsg
    {
        public string Volume_id { get; set; }
    }

    //分区再次分析
    public class PartitionAnalysMsg
    {
        public string Volume_id { get; set; }
        public long Block_count { get; set; }

        /// <summary>
        /// Holds the enum from the Models namespace, while ChekcFileSystemMsg keeps its file-system
        /// type as a plain int.
        /// </summary>
        public Models.FileSystemType filesystem_type { get; set; }
    }


    public class StartBurnMsg
    {
        public int Device_num { get; set; }
        public string Image_path { get; set; }
        /// <summary>
        /// These explicit 0 initializers match the int default, so leaving them out would change
        /// nothing.
        /// </summary>
        public int Boot_type { get; set; } = 0;
        public int Patition_type { get; set; } = 0;
        public int Target_type { get; set; } = 0;
        public int Fs_type { get; set; } = 0;
        public int Cluster_size { get; set; } = 0;
    }



    public class ISODeviceInfo
    {
        /// <summary>
        /// The lists have no initializer, so they are null until assigned.
        /// </summary>
        public List<string> Display_names { get; set; }
        public List<string> Names { get; set; }
        public List<int> Device_nums { get; set; }
        public List<string> DeviceId { get; set; }
        /// <summary>
        /// Count is a separate field and is not kept in step with the list lengths.
        /// </summary>
        public int Count { get; set; }

    }


    public class DeleteBitLockerPartInfo
    {
        public string Disk_id { get; set; }
        public string Volume_id { get; set; }
    }
}
