using WindowsPartitionManager.Helper;

namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// 需要转换磁盘类型的分区数据类
    /// </summary>
    public class ConvertPartInfo
    {
        /// <summary>
        /// 分区起始偏移量
        /// </summary>
        public long Old_offset { get; set; }

        /// <summary>
        /// 转换后分区起始偏移量
        /// </summary>
        public long New_offset { get; set; }

        /// <summary>
        ///  在Native磁盘中的索引号
        /// </summary>
        public int NativeDiskIndex { get; set; }

        /// <summary>
        /// 在Native磁盘中某分区的索引
        /// </summary>
        public int NativePartitionIndex { get; set; }

        /// <summary>
        /// 转换磁盘类型
        /// </summary>
        public NativePartitionType NewType { get; set; }
    }
}
