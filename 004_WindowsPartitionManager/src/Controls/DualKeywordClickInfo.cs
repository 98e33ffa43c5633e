namespace WindowsPartitionManager.Controls
{
    /// <summary>
    /// 双关键字点击信息
    /// </summary>
    public class DualKeywordClickInfo
    {
        /// <summary>
        /// 关键字
        /// </summary>
        public string Keyword { get; set; } = null;

        /// <summary>
        /// 为关键字1
        /// </summary>
        public bool IsKeywordOne { get; set; } = true;
    }
}
