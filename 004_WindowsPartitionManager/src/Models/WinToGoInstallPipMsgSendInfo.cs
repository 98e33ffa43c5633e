using Newtonsoft.Json;

namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Serialized with Newtonsoft.Json; the JsonProperty names are the keys the helper reads, so C#
    /// names may change but the keys must not.
    /// </summary>
    public class WinToGoInstallPipMsgSendInfo
    {
        /// <summary>
        /// 磁盘索引
        /// </summary>
        [JsonProperty("device_num")]
        public int Device_num { get; set; }

        /// <summary>
        /// 镜像路径(完整路径)
        /// </summary>
        [JsonProperty("image_path")]
        public string Image_path { get; set; }

        /// <summary>
        /// wim镜像类型(在wim包里的索引)
        /// </summary>
        [JsonProperty("wim_index")]
        public int Wim_index { get; set; } = 1;

        /// <summary>
        /// 分区类型(引导分区+Windows To Go分区) 0:UEFI 1:Legacy
        /// </summary>
        [JsonProperty("partition_type")]
        public int Partition_type { get; set; }

        /// <summary>
        /// 目标类型 0:本地磁盘 1:VHDX
        /// </summary>
        [JsonProperty("target_type")]
        public int Target_type { get; set; }

        /// <summary>
        /// 文件系统类型 0:NTFS 1:FAT32 2:exFAT
        /// </summary>
        [JsonProperty("fs_type")]
        public int Fs_type { get; set; }

        /// <summary>
        /// 簇块大小 0:自动 1:4KB 2:8KB 3:16KB 4:32KB
        /// </summary>
        [JsonProperty("cluster_size")]
        public int Cluster_size { get; set; }

        /// <summary>
        /// Xml路径
        /// </summary>
        [JsonProperty("unattend_xml_path")]
        public string Unattend_xml_path { get; set; }
    }
}
