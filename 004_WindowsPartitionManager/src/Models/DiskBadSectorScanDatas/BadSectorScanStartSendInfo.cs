/*
 * Carries the request that starts a scan: the target disk's id, the range to scan and whether the
 * disk is an SSD. The range is a start plus a length, not a start and an end, so its end is
 * Offset_start + Offset_length. For example, a start of 1048576 and a length of 4096 give an end
 * of 1052672. None of the four properties is checked or given a value here.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace WindowsPartitionManager.Models.DiskBadSectorScanDatas
{
    /// <summary>
    /// 坏道检测启动扫描发送数据模型
    /// </summary>
    public class BadSectorScanStartSendInfo
    {
        /// <summary>
        /// 目标磁盘ID
        /// </summary>
        private string _target_disk_id;

        /// <summary>
        /// 扫描起始偏移量
        /// </summary>
        private ulong _offset_start;

        /// <summary>
        /// 扫描偏移长度
        /// </summary>
        private ulong _offset_length;

        /// <summary>
        /// 是否为SSD硬盘
        /// </summary>
        private bool _is_ssd;

        /// <summary>
        /// 目标磁盘ID
        /// </summary>
        [DataMember(Name = "target_disk_id")]
        public string Target_disk_id
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// 扫描起始偏移量
        /// </summary>
        [DataMember(Name = "offset_start")]
        public ulong Offset_start
        {
            // Both range values are ulong, so they cannot be negative. A signed long from
            // elsewhere must be range-checked before it is cast and assigned here.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// 扫描偏移长度
        /// </summary>
        [DataMember(Name = "offset_length")]
        public ulong Offset_length
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// 是否为SSD硬盘
        /// </summary>
        [DataMember(Name = "is_ssd")]
        public bool Is_ssd
        {
            // Is_ssd defaults to false, so the request marks a disk as an SSD only when a caller
            // sets it.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// 默认构造函数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public BadSectorScanStartSendInfo()
        {
        }
    }
}
