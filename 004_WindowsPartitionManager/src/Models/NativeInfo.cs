/*
 * Carries one disk operation request as a flat set of values: the operation kind, the disk's
 * identifiers and index, and the partition's identity, letter, placement, sizes, partition kind
 * and file system. Every property is a plain get and set over its own private field, with no
 * checks or conversions, so whatever a caller stores is read back unchanged. Nothing here ties the
 * disk fields to the partition fields, so whoever fills the object must keep them consistent. Only
 * the full format flag starts with a non-default value.
 */
namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Has only the implicit parameterless constructor, so a new instance holds null for every
    /// string and zero for every number and enum, with IsFullFormat as the one exception.
    /// </summary>
    public class NativeInfo
    {
        private NativeExcuteType _NativeType;
        private string _Disk_Uuid;
        private string _Disk_Device_id;
        private int _Disk_Index;
        private string _Partition_Uuid;
        private string _Partition_Device_Id;
        private string _Partition_Name;
        private string _Partition_Letter;
        /// <summary>
        /// Offset and actual size are stored as long, while the total, free and block sizes below
        /// are double; no conversion between the two groups happens in this class.
        /// </summary>
        private long _Partition_offset;
        private long _Partition_Actual_size;
        private double _Partition_Total_size;
        private double _Partition_Free_size;
        private double _Partition_Block_Size;
        private OriginPartitionType _Origin_partition_type;
        private FileSystemType _Partition_SystemType;
        private PartitionType _PartitionType;
        /// <summary>
        /// These native indexes are stored apart from Disk_Index and the other partition fields,
        /// and setting one never updates another.
        /// </summary>
        private int _Disk_NativeIndex;
        private int _Partition_NativeIndex;
        /// <summary>
        /// Starts as true, so IsFullFormat reports true until a caller sets it to false.
        /// </summary>
        private bool _IsFullFormat=true;

        /// <summary>
        /// 操作类型
        /// </summary>
        public NativeExcuteType NativeType { get => _NativeType; set => _NativeType = value; }

        /// <summary>
        /// 磁盘UUID
        /// </summary>
        public string Disk_Uuid { get => _Disk_Uuid; set => _Disk_Uuid = value; }
        

        /// <summary>
        /// 磁盘设备id
        /// </summary>
        public string Disk_Device_id { get => _Disk_Device_id; set => _Disk_Device_id = value; }

        /// <summary>
        /// 磁盘序号
        /// </summary>
        public int Disk_Index { get => _Disk_Index; set => _Disk_Index = value; }

        /// <summary>
        /// 分区UUID
        /// </summary>
        public string Partition_Uuid { get => _Partition_Uuid; set => _Partition_Uuid = value; }

        /// <summary>
        /// 分区设备ID
        /// </summary>
        public string Partition_Device_Id { get => _Partition_Device_Id; set => _Partition_Device_Id = value; }

        /// <summary>
        /// 分区名称
        /// </summary>
        public string Partition_Name { get => _Partition_Name; set => _Partition_Name = value; }

        /// <summary>
        /// 分区盘符
        /// </summary>
        public string Partition_Letter { get => _Partition_Letter; set => _Partition_Letter = value; }

        /// <summary>
        /// 分区偏移量
        /// </summary>
        public long Partition_offset { get => _Partition_offset; set => _Partition_offset = value; }

        /// <summary>
        /// 实际大小
        /// </summary>
        public long Partition_Actual_size { get => _Partition_Actual_size; set => _Partition_Actual_size = value; }

        /// <summary>
        /// 总大小
        /// </summary>
        public double Partition_Total_size { get => _Partition_Total_size; set => _Partition_Total_size = value; }

        /// <summary>
        /// 剩余空间
        /// </summary>
        public double Partition_Free_size { get => _Partition_Free_size; set => _Partition_Free_size = value; }

        /// <summary>
        /// 块大小
        /// </summary>
        public double Partition_Block_Size { get => _Partition_Block_Size; set => _Partition_Block_Size = value; }

        /// <summary>
        /// 分区类型
        /// </summary>
        public OriginPartitionType Origin_partition_type { get => _Origin_partition_type; set => _Origin_partition_type = value; }

        /// <summary>
        /// 分区文件系统
        /// </summary>
        public FileSystemType Partition_SystemType { get => _Partition_SystemType; set => _Partition_SystemType = value; }

        /// <summary>
        /// 分区类型
        /// </summary>
        public PartitionType PartitionType { get => _PartitionType; set => _PartitionType = value; }

        public int Disk_NativeIndex { get => _Disk_NativeIndex; set => _Disk_NativeIndex = value; }
        public int Partition_NativeIndex { get => _Partition_NativeIndex; set => _Partition_NativeIndex = value; }
        public bool IsFullFormat { get => _IsFullFormat; set => _IsFullFormat = value; }

        public static NativeInfo CreateInfo(NativeExcuteType type, DiskInfo disk, PartitionInfo partition)
        {
            return null;
        }
    }
}
