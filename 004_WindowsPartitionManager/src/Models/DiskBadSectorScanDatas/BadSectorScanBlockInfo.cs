/*
 * Describes one scanned block of a disk. It gives the block's position twice, as cylinder, head
 * and sector and as a byte offset, along with how many sectors it covers and how long the read
 * took. It also holds the last error code, a repair status text and a health level. Every member
 * is a settable property with no checks, and the constructor sets nothing, so numbers start at 0
 * and RepairStatus starts at null. Each property carries a DataMember name that matches the
 * property name, except GrogressSize, which carries progressSize.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace WindowsPartitionManager.Models.DiskBadSectorScanDatas
{
    /// <summary>
    /// 坏道检测数据块信息模型
    /// </summary>
    public class BadSectorScanBlockInfo
    {
        /// <summary>
        /// 最后错误码
        /// </summary>
        private long _last_error;

        /// <summary>
        /// 柱面
        /// </summary>
        private long _cylinder;

        /// <summary>
        /// 磁头
        /// </summary>
        private long _head;

        /// <summary>
        /// 扇区
        /// </summary>
        private long _sector;

        /// <summary>
        /// 总扇区数
        /// </summary>
        private long _totalSectors;

        /// <summary>
        /// 扇区数量
        /// </summary>
        private long _sectorCount;

        /// <summary>
        /// 耗时（毫秒）
        /// </summary>
        private long _timeMS;

        /// <summary>
        /// 修复状态
        /// </summary>
        private string _repairStatus;

        /// <summary>
        /// 健康等级
        /// </summary>
        private int _healthLevel;

        /// <summary>
        /// Last_error is a bare long code that this model does not interpret, so an error code of 0
        /// cannot be told apart from a value that was never set.
        /// </summary>
        [DataMember(Name = "last_error")]
        public long Last_error
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// Cylinder, Head and Sector give the block's position in CHS form. They are set
        /// independently of Offset, and nothing here keeps the two forms in step.
        /// </summary>
        [DataMember(Name = "cylinder")]
        public long Cylinder
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        [DataMember(Name = "head")]
        public long Head
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        [DataMember(Name = "sector")]
        public long Sector
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        [DataMember(Name = "totalSectors")]
        public long TotalSectors
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// SectorCount and TotalSectors are separate longs, and neither is checked against the
        /// other.
        /// </summary>
        [DataMember(Name = "sectorCount")]
        public long SectorCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// TimeMS counts milliseconds as a long, so a read that took 12 ms holds 12.
        /// </summary>
        [DataMember(Name = "timeMS")]
        public long TimeMS
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        [DataMember(Name = "repairStatus")]
        public string RepairStatus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// HealthLevel is an int with no range enforced here.
        /// </summary>
        [DataMember(Name = "healthLevel")]
        public int HealthLevel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// Byte offset on the disk where the block was read, the step to the next read, and the
        /// bytes the block covers.
        /// </summary>
        [DataMember(Name = "offset")]
        public long Offset { get; set; }

        /// <summary>
        /// Unlike the properties above, OffsetJump and GrogressSize have no NoInlining attribute on
        /// their accessors, so the JIT is free to inline them.
        /// </summary>
        [DataMember(Name = "offsetJump")]
        public long OffsetJump { get; set; }

        [DataMember(Name = "progressSize")]
        public long GrogressSize { get; set; }

        /// <summary>
        /// 默认构造函数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public BadSectorScanBlockInfo()
        {
        }
    }
}
