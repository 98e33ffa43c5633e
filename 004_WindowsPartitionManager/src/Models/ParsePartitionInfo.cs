/*
 * One zone, given by long Start and End values, plus an ErrorCode field for the error returned.
 */
namespace WindowsPartitionManager.Models
{
    using WindowsPartitionManager.Helper;

    /// <summary>
    /// ParsePartitionInfo
    /// </summary>
    public class ParsePartitionInfo
    {
        public long Start { get; set; }
        public long End { get; set; }
        /// <summary>
        /// 返回的错误码
        /// </summary>
        public ErrorCode Error_code { get; set; }
    }
}
