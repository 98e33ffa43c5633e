/*
 * Describes one region to scan by a start offset and a length, both unsigned 64-bit. For example,
 * start 1048576 with length 524288 ends at offset 1572864.
 */
namespace WindowsPartitionManager.Helper
{
    public class ScanPartition
    {
        ulong _start_offset;//准备扫描的起始位置
        ulong _offset_length;//扫描长度

        /// <summary>
        /// 准备扫描的起始位置
        /// </summary>
        public ulong Start_offset
        {
            get
            {
                return _start_offset;
            }

            set
            {
                _start_offset = value;
            }
        }

        /// <summary>
        /// 扫描长度
        /// </summary>
        public ulong Offset_length
        {
            get
            {
                return _offset_length;
            }

            set
            {
                _offset_length = value;
            }
        }
    }
}
