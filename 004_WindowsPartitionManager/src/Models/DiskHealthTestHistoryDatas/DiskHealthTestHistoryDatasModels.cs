/*
 * Holds the data of disk health test history: disk and partition details, the per-sample speed and
 * temperature values of a run, a stored history record, and the state of a history chart view.
 * DiskHealthTestHistoryModel and DiskHealthTestHistoryShowDataModel both derive from
 * DiskHealthTestDiskInfoModel, so a record and its display share the same disk, partition and
 * mount-point fields. The display model builds its list of chart segments when it is constructed.
 * Each segment carries a line type, brush, thickness and visibility flags. The types only hold
 * values; nothing here reads or writes storage.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Windows.Media;
using TS.MvvmLight;

namespace WindowsPartitionManager.Models.DiskHealthTestHistoryDatas
{
    /// <summary>
    /// Disk and partition details shared by history records and the history view. Only the seven
    /// properties with backing fields raise PropertyChanged when set. The auto-properties below
    /// them do not, so a bound view sees their changes only when it reads them again.
    /// </summary>
    public class DiskHealthTestDiskInfoModel : BindBase
    {
        private string _disk_Name;
        private string _data_Id;
        private double _total_Size;

        private string _mount_point;
        private string _part_Name;
        private double _part_Size;

        /// <summary>
        /// Starts as true rather than the bool default, so a new instance has IsAllOption set until
        /// a caller clears it.
        /// </summary>
        private bool _isAllOption = true;
        public string Data_Id
        {
            get => _data_Id;
            set
            {
                _data_Id = value;
                RaisePropertyChanged();
            }
        }
        public string Disk_Name
        {
            get => _disk_Name;
            set
            {
                _disk_Name = value;
                RaisePropertyChanged();
            }
        }
        public double Total_Size
        {
            get => _total_Size;
            set
            {
                _total_Size = value;
                RaisePropertyChanged();
            }
        }
        public string Mount_point
        {
            get => _mount_point;
            set
            {
                _mount_point = value;
                RaisePropertyChanged();
            }
        }
        public string Part_Name
        {
            get => _part_Name;
            set
            {
                _part_Name = value;
                RaisePropertyChanged();
            }
        }
        public double Part_Size
        {
            get => _part_Size;
            set
            {
                _part_Size = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Marked [IgnoreDataMember], so serializers that honor that attribute leave this flag out
        /// of the stored data.
        /// </summary>
        [IgnoreDataMember]
        public bool IsAllOption
        {
            get => _isAllOption;
            set
            {
                _isAllOption = value;
                RaisePropertyChanged();
            }
        }

        public InterfaceType DiskInterface { get; set; }

        public DiskMediaType DiskMediaType { get; set; }

        /// <summary>
        /// The SMART health status of the disk (ShowSmartInfo.Status).
        /// </summary>
        public int DiskHealthStatus { get; set; }

        public string FileSystem { get; set; }

        /// <summary>
        /// "model : partition", the heading of a history entry.
        /// </summary>
        public string DiskModelPartitionID { get; set; }

        /// <summary>
        /// These three nested objects start as null; nothing in this class creates them.
        /// </summary>
        public DiskHealthTestDiskInfoGroupModel DiskInfo { get; set; }

        public DiskHealthTestDiskInfoPartitionModel PartitionInfo { get; set; }

        public DiskHealthTestInfoModel TestInfo { get; set; }
    }

    /// <summary>
    /// Values of one sample or stage of a run: temperatures, sequential and random speeds, and the
    /// speed figures tied to Step and Type. Unlike the disk model it does not derive from BindBase,
    /// so none of its setters raise a change notice.
    /// </summary>
    public class DiskHealthTestHistoryDataModel
    {
        private int _id;
        private int _diskTest_Type;
        private double _tem_Stability;
        private double _tem_Average;
        private double _tem_Max;
        private double _sequence_Read;
        private double _sequence_Write;
        private double _random_Read;
        private double _random_Write;
        private DateTime _history_Time;

        /// <summary>
        /// Excluded by [IgnoreDataMember], as DiskTest_Type is, so a serialized sample carries
        /// neither this id nor its test type.
        /// </summary>
        [IgnoreDataMember]
        public int ID
        {
            get => _id;
            set
            {
                _id = value;
            }
        }
        public double Tem_Stability
        {
            get => _tem_Stability;
            set
            {
                _tem_Stability = value;
            }
        }
        public double Tem_Average
        {
            get => _tem_Average;
            set
            {
                _tem_Average = value;
            }
        }
        public double Tem_Max
        {
            get => _tem_Max;
            set
            {
                _tem_Max = value;
            }
        }
        public double Sequence_Read
        {
            get => _sequence_Read;
            set
            {
                _sequence_Read = value;
            }
        }
        public double Sequence_Write
        {
            get => _sequence_Write;
            set
            {
                _sequence_Write = value;
            }
        }
        public double Random_Read
        {
            get => _random_Read;
            set
            {
                _random_Read = value;
            }
        }
        public double Random_Write
        {
            get => _random_Write;
            set
            {
                _random_Write = value;
            }
        }
        [IgnoreDataMember]
        public int DiskTest_Type
        {
            get => _diskTest_Type;
            set
            {
                _diskTest_Type = value;
            }
        }
        public DateTime History_Time
        {
            get => _history_Time;
            set
            {
                _history_Time = value;
            }
        }

        /// <summary>
        /// Number of the test stage the values belong to.
        /// </summary>
        public int Step { get; set; }

        public DiskHealthChartDataType Type { get; set; }

        /// <summary>
        /// Speeds in MB/s, access time in ms.
        /// </summary>
        public double AverageSpeed { get; set; }

        public double MaxSpeed { get; set; }

        public double MinSpeed { get; set; }

        public double AccessTime { get; set; }

        public double IOPS { get; set; }
    }


    /// <summary>
    /// One stored test run: the inherited disk info plus its identity, the serialized test in
    /// HealthXmlJson, the progress reports in Data, and whole-run speeds. Its own setters raise no
    /// change notices; only the inherited properties with backing fields do.
    /// </summary>
    public class DiskHealthTestHistoryModel:DiskHealthTestDiskInfoModel
    {
        private int _id;
        private int _health_TestType;
        private DiskHealthTestHistoryDataModel _disk_HealthTest_Datas;
        private bool _is_Delete;
        private DateTime _test_Time;

        /// <summary>
        /// Unlike the ID of DiskHealthTestHistoryDataModel, this one has no [IgnoreDataMember], so
        /// it stays in serialized output.
        /// </summary>
        public int ID
        {
            get => _id;
            set
            {
                _id = value;
            }
        }
        public int Health_TestType
        {
            get => _health_TestType;
            set
            {
                _health_TestType = value;
            }
        }
        /// <summary>
        /// Holds a single data object, while the display model holds a collection of the same type.
        /// </summary>
        public DiskHealthTestHistoryDataModel Disk_HealthTest_Datas
        {
            get => _disk_HealthTest_Datas;
            set
            {
                _disk_HealthTest_Datas = value;
            }
        }
        public bool Is_Delete
        {
            get => _is_Delete;
            set
            {
                _is_Delete = value;
            }
        }
        public DateTime Test_Time
        {
            get => _test_Time;
            set
            {
                _test_Time = value;
            }
        }

        public string DiskModelName { get; set; }

        public string SerialNumber { get; set; }

        public string Version { get; set; }

        /// <summary>
        /// Capacity is text while TotalBytes is a byte count; nothing here keeps the two in step.
        /// </summary>
        public string Capacity { get; set; }

        public string FirmwareVersion { get; set; }

        public long TotalBytes { get; set; }

        /// <summary>
        /// The test as stored: a JSON object of this record, which read back as
        /// Disk_HealthTest_Datas gives the run's speeds.
        /// </summary>
        public string HealthXmlJson { get; set; }

        /// <summary>
        /// The record was written by an earlier version and still needs the details of its disk.
        /// </summary>
        public bool IsMigrated { get; set; }

        /// <summary>
        /// Number of the physical disk that was tested.
        /// </summary>
        public int IndexOnPhysical { get; set; }

        /// <summary>
        /// JsonIgnore keeps the live disk object out of the JSON. After a record is read back, this
        /// stays null until a caller sets it.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public DiskInfo ParentDisk { get; set; }

        /// <summary>
        /// The progress reports received while the test ran, oldest first.
        /// </summary>
        public List<DiskHelathTestModels.DiskHealthTestProgressReceiveInfo> Data { get; set; }

        /// <summary>
        /// Speeds of the whole test in MB/s.
        /// </summary>
        public double AverageSpeed { get; set; }

        public double MaxSpeed { get; set; }

        public double MinSpeed { get; set; }
    }

    /// <summary>
    /// State of the history view: the inherited disk fields, the samples to plot, the sort and show
    /// modes, axis and value visibility flags, the selected chart tab, and whether any history
    /// exists. None of its own setters raise change notices, so a bound view must be refreshed to
    /// see new values.
    /// </summary>
    public class DiskHealthTestHistoryShowDataModel : DiskHealthTestDiskInfoModel
    {
        private SortType _sort_Type;
        public ObservableCollection<DiskHealthTestHistoryDataModel> _disk_HealthTest_Datas;
        private DateTime _test_Time;
        public HistoryShowType _historyShow_Type;
        private ObservableCollection<HistoryChartSegmentDataModel> _lineChar_Segment;
        private bool _showLeftSidebar;
        private bool _showLeftValues;
        private bool _showRightSidebar;
        private bool _showRightValues;
        private int _lineCharTabIndex;
        private bool _isHaveHistoryDataShow;
        /// <summary>
        /// Fills the segment list at construction, so LineChart_Segment is never null on a new
        /// instance unless a caller assigns null later.
        /// </summary>
        public DiskHealthTestHistoryShowDataModel()
        {
            _lineChar_Segment = GetLineChartData();
        }
        public SortType Sort_Type
        {
            get => _sort_Type;
            set
            {
                _sort_Type = value;
            }
        }
        public ObservableCollection<DiskHealthTestHistoryDataModel> Disk_HealthTest_Datas
        {
            get => _disk_HealthTest_Datas;
            set
            {
                _disk_HealthTest_Datas = value;
            }
        }
        public DateTime Test_Time
        {
            get => _test_Time;
            set
            {
                _test_Time = value;
            }
        }

        public HistoryShowType HistoryShow_Type
        {
            get => _historyShow_Type;
            set
            {
                _historyShow_Type = value;
            }
        }

        /// <summary>
        /// Builds eight default segments in a fixed order: three temperature lines at thickness 3,
        /// one GaoTangePlus entry, then four speed lines. Every entry leaves IsShow_LineChart and
        /// IsShow_LineChart_Scale false. Each call creates new segment objects and brushes, so two
        /// view models never share them.
        /// </summary>
        ObservableCollection<HistoryChartSegmentDataModel> GetLineChartData()
        {
            ObservableCollection<HistoryChartSegmentDataModel> lineChart_Segment = new ObservableCollection<HistoryChartSegmentDataModel>();
            // Each brush is fully opaque (alpha 255) and is told apart only by its RGB bytes.
            lineChart_Segment.Add(new HistoryChartSegmentDataModel() { LineChart_Type = LineChartType.Tem_Stability, LineChart_Thickness = 3, Segment_Color = new SolidColorBrush(Color.FromArgb(255, 255, 159, 28)) });
            lineChart_Segment.Add(new HistoryChartSegmentDataModel() { LineChart_Type = LineChartType.Tem_Average, LineChart_Thickness = 3, Segment_Color = new SolidColorBrush(Color.FromArgb(255, 255, 40, 28)) });
            lineChart_Segment.Add(new HistoryChartSegmentDataModel() { LineChart_Type = LineChartType.Tem_Max, LineChart_Thickness = 3, Segment_Color = new SolidColorBrush(Color.FromArgb(255, 74, 90, 244)) });
            // Sets only Segment_Type. LineChart_Type keeps the default value of LineChartType,
            // Segment_Color stays null and thickness stays 0.
            lineChart_Segment.Add(new HistoryChartSegmentDataModel() { Segment_Type = HistoryChartSegmentType.GaoTangePlus });
            // The speed lines set DataisRefer_LefSide to false explicitly and leave thickness at
            // its default of 0. The temperature lines leave the flag at its default, which is also
            // false, so all eight entries end with the same value.
            lineChart_Segment.Add(new HistoryChartSegmentDataModel() { LineChart_Type = LineChartType.Sequence_Read, Segment_Color = new SolidColorBrush(Color.FromArgb(255, 102, 178, 255)), DataisRefer_LefSide = false });
            lineChart_Segment.Add(new HistoryChartSegmentDataModel() { LineChart_Type = LineChartType.Sequence_Write, Segment_Color = new SolidColorBrush(Color.FromArgb(255, 0, 3, 158)), DataisRefer_LefSide = false });
            lineChart_Segment.Add(new HistoryChartSegmentDataModel() { LineChart_Type = LineChartType.Random_Read, Segment_Color = new SolidColorBrush(Color.FromArgb(255, 255, 88, 50)), DataisRefer_LefSide = false });
            lineChart_Segment.Add(new HistoryChartSegmentDataModel() { LineChart_Type = LineChartType.Random_Write, Segment_Color = new SolidColorBrush(Color.FromArgb(255, 62, 36, 175)), DataisRefer_LefSide = false });

            return lineChart_Segment;
        }
        /// <summary>
        /// The setter replaces the whole collection without a change notice, so a view bound to the
        /// old collection keeps showing it.
        /// </summary>
        public ObservableCollection<HistoryChartSegmentDataModel> LineChart_Segment
        {
            get => _lineChar_Segment;
            set
            {
                _lineChar_Segment = value;
            }
        }
        /// <summary>
        /// The four sidebar and value flags start false and change only when a caller sets them.
        /// </summary>
        public bool ShowLeftSidebar
        {
            get => _showLeftSidebar;
            set
            {
                _showLeftSidebar = value;
            }
        }
        public bool ShowLeftValues
        {
            get => _showLeftValues;
            set
            {
                _showLeftValues = value;
            }
        }
        public bool ShowRightSidebar
        {
            get => _showRightSidebar;
            set
            {
                _showRightSidebar = value;
            }
        }
        public bool ShowRightValues
        {
            get => _showRightValues;
            set
            {
                _showRightValues = value;
            }
        }
        public int LineCharTabIndex
        {
            get => _lineCharTabIndex;
            set
            {
                _lineCharTabIndex = value;
            }
        }
        public bool IsHaveHistoryDataShow
        {
            get => _isHaveHistoryDataShow;
            set
            {
                _isHaveHistoryDataShow = value;
            }
        }
    }

    /// <summary>
    /// Pairs a HealthDataType with a maximum count. The constructor sets nothing, so Max_Count is 0
    /// and Data_Type is the enum's default until assigned.
    /// </summary>
    public class HealthDataRecordModel
    {
        private HealthDataType _data_Type;
        private int _max_Count;
        public HealthDataRecordModel()
        {

        }
        public HealthDataType Data_Type
        {
            get => _data_Type;
            set
            {
                _data_Type = value;
            }
        }
        public int Max_Count
        {
            get => _max_Count;
            set
            {
                _max_Count = value;
            }
        }
    }

    /// <summary>
    /// One line or marker of a history chart. Only LineChart_Type and IsShow_LineChart_Scale raise
    /// PropertyChanged when set, so a bound view follows just those two. Changes to color,
    /// thickness, side or IsShow_LineChart are not announced.
    /// </summary>
    public class HistoryChartSegmentDataModel:BindBase
    {
        private HistoryChartSegmentType _segment_Type;
        private Brush _segment_Color;
        private LineChartType _lineChart_Type;
        private double _lineChart_Thickness;
        private bool _dataisRefer_LefSide;
        private bool _isShow_LineChart;
        private bool _isShow_LineChart_Scale;

        public HistoryChartSegmentType Segment_Type
        {
            get => _segment_Type;
            set
            {
                _segment_Type = value;
            }
        }
        public Brush Segment_Color
        {
            get => _segment_Color;
            set
            {
                _segment_Color = value;
            }
        }
        public LineChartType LineChart_Type
        {
            get => _lineChart_Type;
            set
            {
                _lineChart_Type = value;
                RaisePropertyChanged();
            }
        }
        public double LineChart_Thickness
        {
            get => _lineChart_Thickness;
            set
            {
                _lineChart_Thickness = value;
            }
        }
        public bool DataisRefer_LefSide
        {
            get => _dataisRefer_LefSide;
            set
            {
                _dataisRefer_LefSide = value;
            }
        }
        public bool IsShow_LineChart
        {
            get => _isShow_LineChart;
            set
            {
                _isShow_LineChart = value;
            }
        }
        public bool IsShow_LineChart_Scale
        {
            get => _isShow_LineChart_Scale;
            set
            {
                _isShow_LineChart_Scale = value;
                RaisePropertyChanged();
            }
        }

    }
}
