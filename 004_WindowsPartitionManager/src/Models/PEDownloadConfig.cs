namespace WindowsPartitionManager.Models {
    /// <summary>
    /// PE下载需要的配置
    /// </summary>
    public class PEDownLoadConfig {
        /// <summary>
        /// PE版本
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// PE下载地址
        /// </summary>
        public string DownloadUrl { get; set; }

        /// <summary>
        /// PE文件名
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// 文件大小
        /// </summary>
        public ulong FileSize { get; set; }

        /// <summary>
        /// MD5校验码
        /// </summary>
        public string FileMD5 { get; set; }
    }
}
