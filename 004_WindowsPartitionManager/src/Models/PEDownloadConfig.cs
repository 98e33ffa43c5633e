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

        /// <summary>
        /// The PE's name, and the short one shown.
        /// </summary>
        public string Name { get; set; }

        public string ShortName { get; set; }

        public System.DateTime DateTime { get; set; }

        /// <summary>
        /// The places the image can be had from, and which of them (counted from 1) is used.
        /// </summary>
        public System.Collections.Generic.List<PEURLConfig> URLs { get; set; } = new System.Collections.Generic.List<PEURLConfig>();

        public int Current { get; set; }

        /// <summary>
        /// How many images the configuration stands for.
        /// </summary>
        public int Count { get; set; }
    }
}
