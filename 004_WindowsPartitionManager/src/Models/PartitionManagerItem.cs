using TS.MvvmLight;

namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// 分区类
    /// </summary>
    public class PartitionManagerItem : BindBase
    {
        /// <summary>
        /// Plain bool, unlike the disk's nullable box, because a partition has no children and so
        /// no partial state.
        /// </summary>
        private bool isChecked;
        private bool isEnabled;
        private string driveLetter;
        /// <summary>
        /// Counted in sectors, not bytes, unlike PartSize and UsedSize as named; convert before
        /// comparing them.
        /// </summary>
        private long partOffset;
        /// <summary>
        /// Nothing here keeps UsedSize at or below PartSize; code that shows a free amount should
        /// not assume it.
        /// </summary>
        private long usedSize;
        private long partSize;
        private string partName;
        private string windowsVersion;
        /// <summary>
        /// Stored as given; no check that it fits PartType or OriginType.
        /// </summary>
        private FileSystemType filesysType;
        private PartitionType partType;
        /// <summary>
        /// Kept apart from PartType so the type the partition first had is still known after
        /// PartType is changed in the interface.
        /// </summary>
        private OriginPartitionType originType;
        /// <summary>
        /// True and false are the only states; whether true means encrypted or locked follows from
        /// whoever sets it.
        /// </summary>
        private bool bitlockerStatus;

        /// <summary>
        /// 框体是否选中
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
                isChecked = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// 是否将框体的使能打开
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                isEnabled = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// 盘符名称
        /// </summary>
        public string DriveLetter
        {
            get
            {
                return driveLetter;
            }
            set
            {
                driveLetter = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// 分区扇区偏移量
        /// </summary>
        public long PartOffset
        {
            get
            {
                return partOffset;
            }
            set
            {
                partOffset = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// 已用大小
        /// </summary>
        public long UsedSize
        {
            get
            {
                return usedSize;
            }
            set
            {
                usedSize = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// 分区大小
        /// </summary>
        public long PartSize
        {
            get
            {
                return partSize;
            }
            set
            {
                partSize = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// 分区名称
        /// </summary>
        public string PartName
        {
            get
            {
                return partName;
            }
            set
            {
                partName = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>  
        /// 操作系统版本信息  
        /// </summary>  
        public string WindowsVersion
        {
            get
            {
                return windowsVersion;
            }
            set
            {
                windowsVersion = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// 文件系统类型
        /// </summary>
        public FileSystemType FilesysType
        {
            get
            {
                return filesysType;
            }
            set
            {
                filesysType = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// 分区类型
        /// </summary>
        public PartitionType PartType
        {
            get
            {
                return partType;
            }
            set
            {
                partType = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 分区的初始类型
        /// </summary>
        public OriginPartitionType OriginType
        {
            get
            {
                return originType;
            }
            set
            {
                originType = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Bitlocker加密状态
        /// </summary>
        public bool BitlockerStatus
        {
            get
            {
                return bitlockerStatus;
            }
            set
            {
                bitlockerStatus = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The partition's place on its disk, counted from 1.
        /// </summary>
        public int PartitionNumber { get; set; }

        /// <summary>
        /// The partition's description as the backup stored it (JSON text).
        /// </summary>
        public byte[] CfgData { get; set; }

        /// <summary>
        /// The file system the partition has now, where it is mounted.
        /// </summary>
        public FileSystemType FileSystem { get; set; }

        /// <summary>
        /// The size the mounted partition has now, in bytes.
        /// </summary>
        public long TotalSpace { get; set; }

        /// <summary>
        /// The bytes free on the mounted partition now.
        /// </summary>
        public ulong Freespace { get; set; }

        /// <summary>
        /// The volume serial number the backup stored for the partition.
        /// </summary>
        public string BackupPartitionSerialNumber { get; set; }

        public PartitionManagerItem()
        {
        }

        /// <summary>
        /// A partition as a backup stored it.
        /// </summary>
        public PartitionManagerItem(PreviewPartitionInfo partition, int partitionNumber)
        {
            driveLetter = partition.Drive_letter;
            partOffset = partition.Part_offset;
            usedSize = partition.Used_size;
            partSize = partition.Part_size;
            partName = partition.Part_name;
            windowsVersion = partition.Windows_version;
            filesysType = partition.filesys_type;
            partType = partition.Partition_type;
            originType = partition.Origin_partition_type;
            bitlockerStatus = partition.Bitlocker_status;
            PartitionNumber = partitionNumber;
            CfgData = System.Text.Encoding.Default.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(partition));
        }
    }
}
