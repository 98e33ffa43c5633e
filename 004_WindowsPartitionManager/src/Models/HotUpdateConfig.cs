using System.Collections.Generic;

namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// 磁盘分区助手热更新配置（config.json）模型
    /// 对应 JSON：
    /// {
    ///   "configVersion": "1.0",
    ///   "minSupportedClientVersion": "8.0.0.16",
    ///   "lastUpdatedUtc": "2026-03-20T12:00:00Z",
    ///   "features": [
    ///     {
    ///       "key": "fastformat_hash",
    ///       "enabled": true,
    ///       "minClientVersion": "8.0.0.16",
    ///       "maxClientVersion": "9.0.0.0",
    ///       "description": "快速格式化XXH64校验功能"
    ///     }
    ///   ]
    /// }
    /// </summary>
    public class HotUpdateConfig
    {
        /// <summary>
        /// 配置版本，用于区分不同格式的 config.json
        /// </summary>
        public string ConfigVersion { get; set; }
        /// <summary>
        /// 支持拉取该配置的最低客户端版本号，小于该版本则不会启用特定功能
        /// </summary>
        public string MinSupportedClientVersion { get; set; }
        /// <summary>
        /// 最后更新时间（UTC，ISO8601 格式）
        /// </summary>
        public string LastUpdatedUtc { get; set; }
        /// <summary>
        /// 功能开关列表
        /// </summary>
        public List<HotUpdateFeature> Features { get; set; }
    }
}
