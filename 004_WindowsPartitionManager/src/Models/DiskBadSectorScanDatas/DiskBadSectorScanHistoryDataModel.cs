using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace WindowsPartitionManager.Models.DiskBadSectorScanDatas
{
    /// <summary>
    /// 单条磁盘坏道扫描历史数据模型
    /// </summary>
    public class DiskBadSectorScanHistoryDataModel : BadSectorScanDiskInfoModel
    {
        /// <summary>
        /// 私有字段 - 记录ID
        /// </summary>
        private int _id;

        /// <summary>
        /// 私有字段 - 总数量
        /// </summary>
        private int _total_count;

        /// <summary>
        /// 私有字段 - 分区扫描数据集合
        /// </summary>
        private ObservableCollection<BadSectorScanPartDataModel> _badsector_scan_partdatas;

        /// <summary>
        /// 私有字段 - 是否已删除
        /// </summary>
        private bool _is_delete;

        /// <summary>
        /// 私有字段 - 扫描时间
        /// </summary>
        private DateTime _scan_time;

        /// <summary>
        /// 记录ID
        /// </summary>
        public int ID
        {
            // ID is an int, but the display model keys its data with the string Data_Id.
            // Converting between them must be done explicitly.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// 总数量
        /// </summary>
        public int Total_Count
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// 分区扫描数据集合
        /// </summary>
        public ObservableCollection<BadSectorScanPartDataModel> BadSector_Scan_PartDatas
        {
            // The constructor leaves this collection null, so it has to be assigned before the UI
            // binds to it or items are added.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// 是否已删除
        /// </summary>
        public bool Is_Delete
        {
            // Is_Delete only flags the record. Nothing here removes it, so filters must check the
            // flag.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// 扫描时间
        /// </summary>
        public DateTime Scan_Time
        {
            // If the time is never set, it stays DateTime.MinValue. Callers should treat that
            // value as meaning no scan time.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// 默认构造函数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DiskBadSectorScanHistoryDataModel()
        {
        }

        public string DiskModelName { get; set; }

        public string SerialNumber { get; set; }

        public string Version { get; set; }

        public string Capacity { get; set; }

        public string FirmwareVersion { get; set; }

        public long TotalBytes { get; set; }

        /// <summary>
        /// Sectors between two reads of the scan.
        /// </summary>
        public int ScanInterval { get; set; }

        public double SuccessAsPercent { get; set; }

        /// <summary>
        /// BadSector_Scan_PartDatas as stored: a JSON array.
        /// </summary>
        public string BadSectorPartsJson { get; set; }

        /// <summary>
        /// The area the record is about: a record holds the result of one area of a disk.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public BadSectorScanPartDataModel PartData => BadSector_Scan_PartDatas?.FirstOrDefault();

        /// <summary>
        /// The scan the record came from (BadSectorScanHistoryRow.ScanId).
        /// </summary>
        public long HistoryID { get; set; }
    }
}
