/*
 * Holds the received answer to a cylinder query: a cylinder count and a total sector count for a
 * disk, each a plain settable long with a snake_case DataMember name. Nothing here checks the
 * values, and the default constructor sets nothing, so a count that is never assigned stays at 0.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace WindowsPartitionManager.Models.DiskBadSectorScanDatas
{
    /// <summary>
    /// 坏道检测柱面查询接收数据模型
    /// </summary>
    public class BadSectorCylinderReceiveInfo
    {
        /// <summary>
        /// 柱面总数
        /// </summary>
        private long _cylinder_count;

        /// <summary>
        /// 磁盘总扇区数
        /// </summary>
        private long _total_sectors;

        /// <summary>
        /// 柱面总数
        /// </summary>
        [DataMember(Name = "cylinder_count")]
        public long Cylinder_count
        {
            // NoInlining keeps each accessor a real method call, so the JIT never folds its body
            // into the caller.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// 磁盘总扇区数
        /// </summary>
        [DataMember(Name = "total_sectors")]
        public long Total_sectors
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
        public BadSectorCylinderReceiveInfo()
        {
        }
    }
}
