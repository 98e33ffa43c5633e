namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// 多分区信息类
    /// </summary>
    public class MultiPartitionInfo
    {
        /// <summary>
        /// Id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        ///  分区信息
        /// </summary>
        public PartitionInfo Partition { get; set; }
    }
}
