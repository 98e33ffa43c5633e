/*
 * Wraps one received batch of scanned blocks as a list of BadSectorScanBlockInfo entries, carrying
 * the DataMember name block_info.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace WindowsPartitionManager.Models.DiskBadSectorScanDatas
{
    /// <summary>
    /// 坏道检测批量数据块信息接收模型
    /// </summary>
    public class BadSectorScanBatchReceiveInfo
    {
        /// <summary>
        /// 数据块列表
        /// </summary>
        private List<BadSectorScanBlockInfo> _block_info;

        /// <summary>
        /// Block_info stays null after the default constructor, so a caller must check for null
        /// before it reads the list if the list was never set.
        /// </summary>
        [DataMember(Name = "block_info")]
        public List<BadSectorScanBlockInfo> Block_info
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// 默认构造函数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public BadSectorScanBatchReceiveInfo()
        {
        }
    }
}
