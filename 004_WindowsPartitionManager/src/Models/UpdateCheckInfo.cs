using Newtonsoft.Json;

namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// 当前环境更新检查模型
    /// </summary>
    public class UpdateCheckInfo
    {
        /// <summary>
        /// 磁盘分区模式
        /// </summary>
        public PartitionTableType DiskTableType { get; set; }

        /// <summary>
        /// 磁盘总大小
        /// </summary>
        public double TotalSize { get; set; } = 0;

        /// <summary>
        /// bios\uefi类型
        /// </summary>
        [JsonProperty("bios_uefi")]
        public BIOSType Bios_uefi { get; set; }

        /// <summary>
        /// 安全启动类型
        /// </summary>
        [JsonProperty("secure_boot")]
        public SecureBootType Secure_boot { get; set; }

        /// <summary>
        /// tpm类型
        /// </summary>
        [JsonProperty("tpm2_0")]
        public TPMType Tpm2_0 { get; set; }

        /// <summary>
        ///  cpu特性
        /// </summary>
        [JsonProperty("comp_cpu")]
        public CPUType Comp_cpu { get; set; }

        /// <summary>
        /// cpu核心数量
        /// </summary>
        [JsonProperty("core_count")]
        public int Core_count { get; set; }

        /// <summary>
        ///  cpu基础速度
        /// </summary>
        [JsonProperty("base_speed")]
        public long Base_speed { get; set; }

        /// <summary>
        /// 内存大小GB
        /// </summary>
        [JsonProperty("ram_size_gb")]
        public long Ram_size_gb { get; set; }

        /// <summary>
        /// 是否64位CPU
        /// </summary>
        [JsonProperty("is_64cpu")]
        public bool Is_64cpu { get; set; }

        /// <summary>
        /// 是否支持d3d12
        /// </summary>
        [JsonProperty("is_DX12")]
        public bool Is_DX12 { get; set; }

        /// <summary>
        /// 是否支持64位系统
        /// </summary>
        [JsonProperty("is_64windows")]
        public WindowsType Is_64windows { get; set; }
    }
}
