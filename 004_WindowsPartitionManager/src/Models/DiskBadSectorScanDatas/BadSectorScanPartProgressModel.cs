using System.Runtime.CompilerServices;
using TS.MvvmLight;

namespace WindowsPartitionManager.Models.DiskBadSectorScanDatas
{
    /// <summary>
    /// 坏道检测分区进度数据模型
    /// </summary>
    public class BadSectorScanPartProgressModel : BindBase
    {
        #region 私有字段
        /// <summary>                                                      
        /// 分区盘符/卷标
        /// </summary>
        private string _part_label;

        /// <summary>                                                      
        /// 区域标识
        /// </summary>
        private string _region_tip;

        /// <summary>                                                      
        /// 扫描起始偏移
        /// </summary>
        private long _offset_start;

        /// <summary>                                                      
        /// 扫描结束偏移
        /// </summary>
        private long _offset_end;

        /// <summary>                                                      
        /// 进度百分比
        /// </summary>
        private double _progress_percent;

        /// <summary>                                                      
        /// 已扫描扇区数
        /// </summary>
        private long _scanned_sectors;

        /// <summary>                                                      
        /// 总扇区数
        /// </summary>
        private long _total_sectors;

        /// <summary>                                                      
        /// 是否完成标识
        /// </summary>
        private bool _is_completed;
        #endregion

        #region 公开属性
        /// <summary>
        /// 分区盘符/卷标
        /// </summary>
        public string Part_Label
        {
            // The parameterless constructor sets nothing, so this label stays null until a caller
            // assigns it.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// 区域标识
        /// </summary>
        public string Region_Tip
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// 扫描起始偏移
        /// </summary>
        public long Offset_Start
        {
            // Offset_Start is a signed long, while the start request carries an unsigned offset,
            // so values above long.MaxValue cannot be copied between the two without a checked
            // conversion.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// 扫描结束偏移
        /// </summary>
        public long Offset_End
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// 进度百分比
        /// </summary>
        public double Progress_Percent
        {
            // No range is enforced on this value. Callers decide whether it is a 0–1 fraction or a
            // 0–100 percentage.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// 已扫描扇区数
        /// </summary>
        public long Scanned_Sectors
        {
            // With Scanned_Sectors = 500 and Total_Sectors = 2000, the ratio is 0.25. If
            // Total_Sectors is 0, floating division gives NaN or Infinity, and integer division
            // throws.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// 总扇区数
        /// </summary>
        public long Total_Sectors
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// 是否已完成标识
        /// </summary>
        public bool Is_Completed
        {
            // The completion flag is stored on its own and is never derived from Scanned_Sectors
            // reaching Total_Sectors.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// 进度展示文本
        /// </summary>
        public string Progress_Text
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 默认构造函数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public BadSectorScanPartProgressModel()
        {
        }

        /// <summary>
        /// The progress row of one area of a disk; the offsets are in bytes.
        /// </summary>
        public BadSectorScanPartProgressModel(string regionTip, string partLabel, int diskNumber, int partitionNumber, long offsetStart, long totalSize, long offsetEnd)
        {
            Region_Tip = regionTip;
            Part_Label = partLabel;
            DiskNumber = diskNumber;
            PartitionNumber = partitionNumber;
            Offset_Start = offsetStart;
            Offset_End = offsetEnd;
            Total_Sectors = totalSize / DiskBase.SectorSize;
        }
        #endregion

        #region 扫描状态
        public int DiskNumber { get; set; }

        public int PartitionNumber { get; set; }

        /// <summary>
        /// First sector of the area and its length in sectors.
        /// </summary>
        public ulong StartSector { get; set; }

        public long PartitionSize { get; set; }

        public string FileSystem { get; set; }

        public bool IsSelected { get; set; }

        /// <summary>
        /// The area was scanned before; its count is the last scan's.
        /// </summary>
        public bool IsLastTestPart { get; set; }

        public bool IsReadOnlyPart { get; set; }

        public int BadSectorCount { get; set; }

        /// <summary>
        /// The scan has reached the area.
        /// </summary>
        public bool IsStarted { get; set; }

        /// <summary>
        /// Blocks of the area read and read again.
        /// </summary>
        public int ClickCount { get; set; }

        public int CheckCount { get; set; }
        #endregion
    }
}
