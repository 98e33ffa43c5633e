using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using TS.MvvmLight;
using WindowsPartitionManager.Models.DiskHealthTestHistoryDatas;

namespace WindowsPartitionManager.Models.DiskBadSectorScanDatas
{
    /// <summary>
    /// 磁盘坏道扫描历史展示数据模型
    /// </summary>
    public class DiskBadSectorScanHistoryShowDataModel : BindBase
    {
        /// <summary>
        /// 私有字段 - 数据记录ID
        /// </summary>
        private string _data_id;

        /// <summary>
        /// 私有字段 - 排序类型
        /// </summary>
        private SortType _sort_type;

        /// <summary>
        /// 字段 - 坏道扫描磁盘数据集合
        /// </summary>
        public ObservableCollection<DiskBadSectorScanHistoryDataModel> _disk_BadSectorScan_Datas;

        /// <summary>
        /// 数据记录ID
        /// </summary>
        public string Data_Id
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// 排序类型
        /// </summary>
        [IgnoreDataMember]
        public SortType Sort_Type
        {
            // IgnoreDataMember keeps the sort order out of serialized data, so it falls back to
            // the default SortType whenever the model is rebuilt.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// 坏道扫描磁盘数据集合
        /// </summary>
        public ObservableCollection<DiskBadSectorScanHistoryDataModel> Disk_BadSectorScan_Datas
        {
            // The constructor leaves this collection null, so it has to be assigned before use.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// 默认构造函数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DiskBadSectorScanHistoryShowDataModel()
        {
        }

        /// <summary>
        /// The scanned area: disk, partition and its start and length in sectors.
        /// </summary>
        public int DiskID { get; set; }

        public string DriveLetter { get; set; }

        public int PartitionNumber { get; set; }

        public string DiskModel { get; set; }

        public ulong StartSector { get; set; }

        public ulong SectorSize { get; set; }

        public long Size { get; set; }

        /// <summary>
        /// The results of the scan and when it was made.
        /// </summary>
        public int BadSectorCount { get; set; }

        public double ReadSpeed { get; set; }

        public ulong BytesChecked { get; set; }

        public ulong BytesRead { get; set; }

        public ulong BytesRepaired { get; set; }

        public long MSecondRead { get; set; }

        public long MSecondRepairRead { get; set; }

        public System.DateTime Time { get; set; }
    }
}
