using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The ProtoMember numbers are the binary wire identity and the DataMember names are the JSON
    /// keys. Renumbering or renaming either breaks data written earlier. Only members that carry
    /// these attributes are exchanged; everything marked IgnoreDataMember or left without a
    /// ProtoMember is local UI state.
    /// </summary>
    [ProtoContract]
    public class PartitionInfo : SelectedBindBase
    {
        /// <summary>
        /// 唯一标识，磁盘Id+磁盘索引+分区索引
        /// </summary>
        [IgnoreDataMember]
        public Guid Id { get; set; }

        [ProtoMember(1)]
        [DataMember(Name = "uuid")]
        public string Uuid { get; set; }

        [ProtoMember(2)]
        [DataMember(Name = "name")]
        public string Name { get; set; }


        /// <summary>
        /// FixedSize stores this as a raw 8-byte value rather than a varint, so the binary size of
        /// the field does not depend on how large the offset is.
        /// </summary>
        [ProtoMember(3, DataFormat = DataFormat.FixedSize)]
        [DataMember(Name = "disk_offset")]
        public long Disk_offset { get; set; }


        [ProtoMember(4, DataFormat = DataFormat.FixedSize)]
        [DataMember(Name = "actual_size")]
        public long Actual_size { get; set; }

        /// <summary>
        /// The enum is carried as an int on the wire, and Partition_type wraps it. Setting this int
        /// directly bypasses OnPropertyChanged.
        /// </summary>
        [ProtoMember(5, DataFormat = DataFormat.FixedSize)]
        [DataMember(Name = "partition_type")]
        public int EnumPartitionType { get; set; }

        /// <summary>
        /// 分区类型
        /// </summary>
        public PartitionType Partition_type
        {
            get
            {
                // Casting does not check the value, so an int with no matching PartitionType
                // member comes back as an undefined enum value rather than an error.
                return (PartitionType)EnumPartitionType;
            }
            set
            {
                EnumPartitionType = (int)value;
                OnPropertyChanged();
            }
        }

        [ProtoMember(6, DataFormat = DataFormat.FixedSize)]
        [DataMember(Name = "index")]
        public int Index { get; set; }

        [ProtoMember(7)]
        [DataMember(Name = "device_id")]
        public string Device_id { get; set; }


        [ProtoMember(8)]
        [DataMember(Name = "is_used_disk_id")]
        public bool Is_used_disk_id { get; set; }

        [ProtoMember(9)]
        [DataMember(Name = "can_read")]
        public bool Can_read { get; set; }

        /// <summary>
        /// The int on the wire behind System_type. Values are written through without validation.
        /// </summary>
        [ProtoMember(10, DataFormat = DataFormat.FixedSize)]
        [DataMember(Name = "system_type")]
        public int EnumSystemType { get; set; }

        /// <summary>
        /// 文件类型
        /// </summary>
        public FileSystemType System_type
        {
            get
            {
                return (FileSystemType)EnumSystemType;
            }
            set
            {
                EnumSystemType = (int)value;
                OnPropertyChanged();
            }
        }

        [ProtoMember(11)]
        [DataMember(Name = "mount_point")]
        public string Mount_point { get; set; }

        /// <summary>
        /// A double with FixedSize is written as 8 bytes. Sizes are bytes stored as floating point,
        /// so very large values can lose exact byte precision.
        /// </summary>
        [DataMember(Name = "total_size")]
        [ProtoMember(12, DataFormat = DataFormat.FixedSize)]
        public double Total_size { get; set; }

        [ProtoMember(13, DataFormat = DataFormat.FixedSize)]
        [DataMember(Name = "free_size")]
        public double Free_size { get; set; }

        [ProtoMember(14, DataFormat = DataFormat.FixedSize)]
        [DataMember(Name = "block_size")]
        public long Block_size { get; set; }

        /// <summary>
        /// The int on the wire behind Bitlocker_status.
        /// </summary>
        [ProtoMember(15, DataFormat = DataFormat.FixedSize)]
        [DataMember(Name = "bitlocker_status")]
        public int EnumBitlockerStatus { get; set; }

        /// <summary>
        /// BitLocker状态
        /// </summary>
        public BitLockerStatus Bitlocker_status
        {
            get
            {
                return (BitLockerStatus)EnumBitlockerStatus;
            }
            set
            {
                EnumBitlockerStatus = (int)value;
                OnPropertyChanged();
            }
        }

        [DataMember(Name = "is_system_partition")]
        [ProtoMember(16)]
        public bool Is_system_partition { get; set; }


        [ProtoMember(17)]
        [DataMember(Name = "is_set_vmemory")]
        public bool Is_set_Vmemory { get; set; }


        [ProtoMember(18)]
        [DataMember(Name = "boot_indicator")]
        public bool Boot_indicator { get; set; }


        /// <summary>
        /// The int on the wire behind Origin_partition_type.
        /// </summary>
        [ProtoMember(19, DataFormat = DataFormat.FixedSize)]
        [DataMember(Name = "origin_partition_type")]
        public int EnumOriginType { get; set; }

        /// <summary>
        /// 分区格式：MBR DGPT UGPT 
        /// </summary>
        public OriginPartitionType Origin_partition_type
        {
            get
            {
                return (OriginPartitionType)EnumOriginType;
            }
            set
            {
                EnumOriginType = (int)value;
                OnPropertyChanged();
            }
        }

        #region 缺省

        /// <summary>
        /// 已用空间=总-可用
        /// </summary>
        [IgnoreDataMember]
        public double Used_size { get; set; }


        /// <summary>
        /// 所属磁盘
        /// </summary>
        [IgnoreDataMember]
        public DiskInfo OwerDisk { get; set; }


        /// <summary>
        /// Null means no compressed size has been given.
        /// </summary>
        [IgnoreDataMember]
        public Double? Compress_size { get; set; }


        /// <summary>
        /// 非对齐格式磁盘的分区起始位置
        /// [false: 包含34位分区起始位置，true:处理了34位分区起始位置]
        /// </summary>
        [IgnoreDataMember]
        public bool IsOverLimit { get; set; }

        /// <summary>
        /// 是否使用全部分区空间 [true：整个分区] [false：部分空间，默认值]
        /// </summary>
        [IgnoreDataMember]
        public bool IsFullFormat  { get; set; }

        [IgnoreDataMember]
        public bool IsEnabled { get; set; }

        [IgnoreDataMember]
        public bool IsCanExtend { get; set; }

        #region 分区条颜色标识

        /// <summary>
        /// 启用左侧滑块
        /// </summary>
        [IgnoreDataMember]
        public bool EnableLeftSlide { get; set; } = true;

        /// <summary>
        /// 启用右侧滑块
        /// </summary>
        [IgnoreDataMember]
        public bool EnableRightSlide { get; set; } = true;

        /// <summary>
        /// 启用 中间滑块
        /// </summary>
        [IgnoreDataMember]
        public bool EnableMiddleSlide { get; set; } = true;

        /// <summary>
        /// 滑块左边区域大小（迁移和新建使用）
        /// </summary>
        [IgnoreDataMember]
        public double FrontSize { get; set; }


        /// <summary>
        /// 滑块右边区域大小（迁移和新建使用）
        /// </summary>
        [IgnoreDataMember]
        public double BackSize { get; set; }

        /// <summary>
        /// 当前分区在的磁盘 作为别的磁盘的目标操作分区
        /// </summary>
        [IgnoreDataMember]
        public bool IsRelated { get; set; }

        /// <summary>
        /// 当前分区是 迁移之前选择的源分区
        /// </summary>
        [IgnoreDataMember]
        public bool IsSource { get; set; }

        /// <summary>
        /// 当前分区是 迁移之前选择的目标分区
        /// </summary>
        [IgnoreDataMember]
        public bool IsTarget { get; set; }

        /// <summary>
        /// 当前分区在的磁盘是 迁移调整大小的目标磁盘
        /// </summary>
        [IgnoreDataMember]
        public bool IsChecked { get; set; }

        /// <summary>
        /// 在合并对话框中选择为 目标操作磁盘
        /// </summary>
        [IgnoreDataMember]
        public bool IsShow { get; set; }

        [IgnoreDataMember]
        public bool IsOriginalRestore { get; set; }

        [IgnoreDataMember]
        public bool IsRecoveryPart { get; set; }

        #endregion

        /// <summary>
        /// 分区对应的系统版本
        /// </summary>
        [IgnoreDataMember]
        public string WindowsVersion { get; set; }

        /// <summary>
        /// 分区的解析状态
        /// </summary>
        [IgnoreDataMember]
        public DataParseStatus Status { get; set; }


        /// <summary>
        /// 擦除的时候改变此处，UI
        /// </summary>
        [IgnoreDataMember]
        public long EarseSize { get; set; }

        /// <summary>
        /// The partner of EarseSize. Both are local and are never serialized.
        /// </summary>
        [IgnoreDataMember]
        public long EarseTotalSize { get; set; }

        /// <summary>
        /// 使用Native计算的Partition Index ，显示在磁盘管理中。
        /// </summary>
        [IgnoreDataMember]
        public int NativePartitionIndex { get; set; }

        /// <summary>
        /// 在一键还原中 选择操作系统的个数
        /// </summary>
        [IgnoreDataMember]
        public int IsSelectedAppCount { get; set; } = 0;


        /// <summary>
        /// 是否是新建准备创建的分区
        /// </summary>
        [IgnoreDataMember]
        public bool IsNewCreatePart { get; set; } = false;

        /// <summary>
        /// 与前一分区之间的空间（按起始位置排序后计算）
        /// </summary>
        [IgnoreDataMember]
        public double Usable_Size { get; set; }

        /// <summary>
        /// 最后一个分区之后剩余的空间
        /// </summary>
        [IgnoreDataMember]
        public double LastUsedSize { get; set; }

        /// <summary>
        /// 分区的扩展文件系统格式
        /// </summary>
        [IgnoreDataMember]
        public ExtendedPartitionType ExtendedPartType { get; set; }

        /// <summary>
        /// 在调整网格中按拖动后的宽度折算的大小
        /// </summary>
        [IgnoreDataMember]
        public double Width { get; set; }

        #endregion

        /// <summary>
        /// BitLocker is on the volume, locked or not.
        /// </summary>
        [IgnoreDataMember]
        public bool HasBitLocker => Bitlocker_status != BitLockerStatus.NotEncrypted;

        /// <summary>
        /// The volume's GUID path, e.g. "\\?\Volume{...}\", taken from the device path; null when it has none.
        /// </summary>
        [IgnoreDataMember]
        public string HasVolumeGUIDPath => GetDiskPartitionInfo(out string volumeName, "Volume{", "}") ? @"\\?\" + volumeName + @"\" : null;

        /// <summary>
        /// The volume is still locked by BitLocker.
        /// </summary>
        [IgnoreDataMember]
        public bool IsBitLocker => Bitlocker_status == BitLockerStatus.Locked;

        /// <summary>
        /// The last cluster-use analysis of the partition; null until it has been analysed.
        /// </summary>
        [IgnoreDataMember]
        public Helper.ClusterAreaInfoCollection Analysis { get; set; }

        /// <summary>
        /// The volume serial number the partition is to carry, as a restore sets it.
        /// </summary>
        public string PartitionSerialNumber { get; set; }

        /// <summary>
        /// Takes from the device path the part that starts with begin and ends with end, both
        /// included, e.g. "Volume{...}"; says whether it was found, and gives "" when not.
        /// </summary>
        public bool GetDiskPartitionInfo(out string volumeName, string begin, string end)
        {
            volumeName = "";
            string path = Device_id ?? "";
            int start = path.IndexOf(begin, StringComparison.OrdinalIgnoreCase);
            if (start < 0)
            {
                return false;
            }
            int stop = path.IndexOf(end, start + begin.Length, StringComparison.Ordinal);
            if (stop < 0)
            {
                return false;
            }
            volumeName = path.Substring(start, stop + end.Length - start);
            return true;
        }

        /// <summary>
        /// Field-by-field copy. OwerDisk is the same DiskInfo reference, not a cloned disk, and Id
        /// is copied, so the copy shares its identity. NativePartitionIndex, IsRelated, IsSource,
        /// IsTarget, IsChecked and IsShow are not copied and take their defaults in the copy. Add
        /// any new property here as well, or copies will silently lose it.
        /// </summary>
        public PartitionInfo DeepCopy()
        {
            return new PartitionInfo()
            {
                Uuid = this.Uuid,
                Disk_offset = this.Disk_offset,
                Actual_size = this.Actual_size,
                Name = this.Name,
                EnumPartitionType = this.EnumPartitionType,
                Index = this.Index,
                Device_id = this.Device_id,
                Is_used_disk_id = this.Is_used_disk_id,
                Can_read = this.Can_read,
                EnumSystemType = this.EnumSystemType,
                Mount_point = this.Mount_point,
                Total_size = this.Total_size,
                Free_size = this.Free_size,
                Block_size = this.Block_size,
                EnumBitlockerStatus = this.EnumBitlockerStatus,
                Is_system_partition = this.Is_system_partition,
                Boot_indicator = this.Boot_indicator,
                EnumOriginType = this.EnumOriginType,
                Used_size = this.Used_size,
                Id = this.Id,
                OwerDisk = this.OwerDisk,
                Compress_size = this.Compress_size,
                IsOverLimit = this.IsOverLimit,
                IsFullFormat = this.IsFullFormat,
                IsEnabled = this.IsEnabled,
                IsCanExtend = this.IsCanExtend,
                WindowsVersion = this.WindowsVersion,
                Status = this.Status,
                Is_set_Vmemory = this.Is_set_Vmemory,
                EarseSize = this.EarseSize,
                EarseTotalSize = this.EarseTotalSize,
                IsSelectedAppCount = this.IsSelectedAppCount,
                IsNewCreatePart = this.IsNewCreatePart,
                BackSize = this.BackSize,
                FrontSize = this.FrontSize,
                EnableMiddleSlide = this.EnableMiddleSlide,
                EnableRightSlide = this.EnableRightSlide,
                EnableLeftSlide = this.EnableLeftSlide,
                IsOriginalRestore = this.IsOriginalRestore,
                IsRecoveryPart = this.IsRecoveryPart,
            };
        }
        /// <summary>
        /// Makes a copy that keeps offset, sizes and disk, then relabels it as unallocated space
        /// with an unknown file system that cannot be extended.
        /// </summary>
        public PartitionInfo DeepCopyAsUnallocated()
        {
            var tmp = DeepCopy();
            // The raw int is written directly, so no change notification is raised for
            // Partition_type. System_type on the next line does raise one.
            tmp.EnumPartitionType = (int)PartitionType.Unallocated;
            tmp.System_type = FileSystemType.UnKnown;
            // The label is built from Total_size, so set the size before making the copy, not
            // after.
            tmp.Name = "Unallocated, " + tmp.Total_size.ToSizeString();
            // OwerDisk must be set before this is called, or this line throws a
            // NullReferenceException. The free space takes the disk's device id instead of the
            // partition's own.
            tmp.Device_id = OwerDisk.Device_id;
            tmp.IsCanExtend = false;
            // -1 marks a slot with no index in Disk Management. A copy from DeepCopy would
            // otherwise carry the partition's index, or 0.
            tmp.NativePartitionIndex = -1;
            return tmp;
        }

        /// <summary>
        /// 设置分区总空间
        /// 可用与设置和NTFS文件系统下空间大小
        /// 默认设置FreeSize
        /// </summary>
        /// <param name="value">总空间大小(Bytes)</param>
        public void SetTotalSize(double value)
        {
            // Total and free are set to the same value, so the partition reads as empty; for
            // example, 1073741824 gives 1073741824 free. Used_size is not recalculated here.
            this.Free_size = this.Total_size = value;
        }

        /// <summary>
        /// 判断当前分区是否存在，可用于刷新磁盘分区显示
        /// </summary>
        public bool IsExistCurrentProcess()
        {
            return true;
        }

        /// <summary>
        /// The partition right after this one on its disk (empty for the last one).
        /// </summary>
        [IgnoreDataMember]
        [Newtonsoft.Json.JsonIgnore]
        public List<PartitionInfo> After => OwerDisk?.Partitions.Where(p => p.Disk_offset > Disk_offset).OrderBy(p => p.Disk_offset).Take(1).ToList() ?? new List<PartitionInfo>();

        /// <summary>
        /// Whether the other partition holds the same exchanged data.
        /// </summary>
        public bool DeepEqual(PartitionInfo other)
        {
            return other != null && Newtonsoft.Json.JsonConvert.SerializeObject(this) == Newtonsoft.Json.JsonConvert.SerializeObject(other);
        }

        /// <summary>
        /// Drops what names the partition on the system (its ids, path and letter), so what is left
        /// describes only its place, size and file system.
        /// </summary>
        public void ClearPartitionRelevantInfo()
        {
            Id = Guid.Empty;
            Uuid = null;
            Device_id = null;
            Mount_point = null;
        }

        /// <summary>
        /// 用于检查分区是否可以合并
        /// </summary>
        public static bool IsSupportMerge(PartitionInfo part)
        {
            return true;
        }

        public static bool IsSupportExFatMerge(PartitionInfo source, PartitionInfo adjacent)
        {
            return true;
        }

        /// <summary>
        /// 检查分区是否支持resize
        /// </summary>
        public static bool IsSupportResize(PartitionInfo part)
        {
            return true;
        }

        /// <summary>
        /// 不存在大小时，检查分区是否支持扩展
        /// </summary>
        public static bool IsSupportExtendWithoutSize(PartitionInfo part)
        {
            return true;
        }

        public static NativePartitionType GetNativePartitionType(OriginPartitionType type)
        {
            return default(NativePartitionType);
        }

        public static NativePartitionExType GetNativePartitionExType(PartitionType type)
        {
            return default(NativePartitionExType);
        }

        /// <summary>
        /// The partition is an EFI system partition that can start a system.
        /// </summary>
        [IgnoreDataMember]
        public bool IsEFIBootPartition => Partition_type.HasFlag(PartitionType.EFI) || Partition_type.HasFlag(PartitionType.ESP);

        /// <summary>
        /// The version of the Windows the partition starts, as the boot repair shows it.
        /// </summary>
        [IgnoreDataMember]
        public string DriverTypeStr { get; set; }

        /// <summary>
        /// The partition is to be repaired even though the user did not pick it.
        /// </summary>
        [IgnoreDataMember]
        public bool IsForceSelected { get; set; }

        /// <summary>
        /// Marks a partition of a cloud disk (non-zero) for the repair menu.
        /// </summary>
        [IgnoreDataMember]
        public int IsCloudDisk { get; set; }

        /// <summary>
        /// UnpairedSP for a Windows partition on a GPT disk that has no EFI partition to start it,
        /// RawFileSystem for a partition of some size whose file system cannot be read, OK otherwise.
        /// </summary>
        [IgnoreDataMember]
        public RepairPartitionSymbol RepairPartitionSymbol
        {
            get
            {
                if (Is_system_partition && OwerDisk != null && OwerDisk.Dpt_type == PartitionTableType.GPT
                    && !OwerDisk.Partitions.Any(p => p.Partition_type.HasFlag(PartitionType.EFI) || p.Partition_type.HasFlag(PartitionType.ESP)))
                {
                    return RepairPartitionSymbol.UnpairedSP;
                }
                if (Total_size > 0 && (System_type == FileSystemType.Unknown || !Can_read))
                {
                    return RepairPartitionSymbol.RawFileSystem;
                }
                return RepairPartitionSymbol.OK;
            }
        }

        #region 分区恢复

        /// <summary>
        /// The partition type as a GUID, as a GPT entry names it.
        /// </summary>
        [IgnoreDataMember]
        public Guid Type { get; set; }

        /// <summary>
        /// Where the partition's data starts, counted from the partition's start.
        /// </summary>
        [IgnoreDataMember]
        public long ValidDataStartingOffset { get; set; }

        /// <summary>
        /// The bytes of the partition that hold its data.
        /// </summary>
        [IgnoreDataMember]
        public long ValidDataSize { get; set; }

        [IgnoreDataMember]
        public bool IfAllowedModify { get; set; }

        /// <summary>
        /// The partition comes with the recovery.
        /// </summary>
        [IgnoreDataMember]
        public bool IfNew { get; set; }

        /// <summary>
        /// The recovery removes the partition.
        /// </summary>
        [IgnoreDataMember]
        public bool IfDeleted { get; set; }

        [IgnoreDataMember]
        public bool IfPrimary { get; set; }

        [IgnoreDataMember]
        public bool IsToDelete { get; set; }

        [IgnoreDataMember]
        public Extent Extent { get; set; }

        [IgnoreDataMember]
        public LetterEnum PartId { get; set; }

        [IgnoreDataMember]
        public PartitionInfoType PartitionInfoType { get; set; }

        [IgnoreDataMember]
        public PartitionInfoType OriginPatitionInfoType { get; set; }

        /// <summary>
        /// 2 for an extended partition.
        /// </summary>
        [IgnoreDataMember]
        public int ExtendType { get; set; }

        /// <summary>
        /// What the recovery notes about the partition.
        /// </summary>
        [IgnoreDataMember]
        public string Annotation { get; set; }

        /// <summary>
        /// The name of the volume the partition belongs to.
        /// </summary>
        [IgnoreDataMember]
        public string BelongStr { get; set; }

        /// <summary>
        /// The volume the partition becomes with the recovery.
        /// </summary>
        [IgnoreDataMember]
        public Volume TransedVolume { get; set; }

        /// <summary>
        /// The partitions of the disk the recovered partition takes the place of.
        /// </summary>
        [IgnoreDataMember]
        public System.Collections.Generic.List<PartitionInfo> ConvertPartitions { get; set; }

        /// <summary>
        /// What the user knows the partition by: its drive, its name and its file system.
        /// </summary>
        [IgnoreDataMember]
        public string[] GUString => new[] { Mount_point, Name, System_type.ToString() }.Where(t => !string.IsNullOrEmpty(t)).ToArray();

        #endregion

        /// <summary>
        /// The text of RepairPartitionSymbol in the current language.
        /// </summary>
        [IgnoreDataMember]
        public string RepairPartitionValue => TS.Language.LanguageManager.Instance.GetString("RepairPartitionSymbol_" + RepairPartitionSymbol);
        /// A partition without a drive letter or mount point is hidden from Explorer.
        /// </summary>
        [IgnoreDataMember]
        public bool IsHidden => string.IsNullOrEmpty(Mount_point);

        /// <summary>
        /// The size in MB.
        /// </summary>
        [IgnoreDataMember]
        public double TotalSpace => Total_size / (1024 * 1024);

        /// <summary>
        /// The start on the disk in 512-byte sectors.
        /// </summary>
        [IgnoreDataMember]
        public long PartitionOffset => Disk_offset / DiskBase.SectorSize;

        /// <summary>
        /// Free space a partition can be created in.
        /// </summary>
        [IgnoreDataMember]
        public bool IsAllocatableSpace => Partition_type.HasFlag(PartitionType.Unallocated) || Origin_partition_type == OriginPartitionType.Unallocated;

        [IgnoreDataMember]
        public bool IsMbrPartition => Partition_type.HasFlag(PartitionType.MBR);

        [IgnoreDataMember]
        public bool IsRemovable => OwerDisk != null && OwerDisk.Is_external;

        /// <summary>
        /// A partition the disk views show: anything but free space.
        /// </summary>
        [IgnoreDataMember]
        public bool IsDisplayPartition => !IsAllocatableSpace;

        /// <summary>
        /// Primary, logical or extended, as the partition type says; setting it changes only that
        /// part of the type.
        /// </summary>
        [IgnoreDataMember]
        public ShortPartitionType DrivePartitionShortType
        {
            get
            {
                return Partition_type.HasFlag(PartitionType.Logical) ? ShortPartitionType.Logical
                    : Partition_type.HasFlag(PartitionType.Extended) ? ShortPartitionType.Extend : ShortPartitionType.Primary;
            }
            set
            {
                PartitionType kind = value == ShortPartitionType.Logical ? PartitionType.Logical
                    : value == ShortPartitionType.Extend ? PartitionType.Extended : PartitionType.Primary;
                Partition_type = (Partition_type & ~(PartitionType.Primary | PartitionType.Logical | PartitionType.Extended)) | kind;
            }
        }

        /// <summary>
        /// Dynamic space when the partition lies on a dynamic disk.
        /// </summary>
        [IgnoreDataMember]
        public ResultPartitionType PartitionUsageType => OwerDisk != null && OwerDisk.Is_dynamic ? ResultPartitionType.DynamicSpace : ResultPartitionType.Normal;

        /// <summary>
        /// The files a clone of the partition keeps its progress in.
        /// </summary>
        [IgnoreDataMember]
        public System.Collections.Generic.List<string> PartDoc { get; set; }

        /// <summary>
        /// Bytes copied from or to the partition by the last clone.
        /// </summary>
        [IgnoreDataMember]
        public long CopyedBytes { get; set; }

        /// <summary>
        /// When (in ms) the copy of the partition's data was measured.
        /// </summary>
        [IgnoreDataMember]
        public long ParseCopyByte { get; set; }

        /// <summary>
        /// The highest clone progress, in percent, the partition has reached.
        /// </summary>
        [IgnoreDataMember]
        public double ProcessValue { get; set; }

        /// <summary>
        /// The module that works on the partition.
        /// </summary>
        [IgnoreDataMember]
        public ModuleIdType ModuleID { get; set; }

        public string Jsonstring()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public PartitionInfo()
        {
        }

        /// <summary>
        /// A copy of the partition that belongs to the given disk.
        /// </summary>
        public PartitionInfo(PartitionInfo partition, DiskInfo disk)
        {
            foreach (var property in typeof(PartitionInfo).GetProperties().Where(e => e.CanRead && e.CanWrite && e.GetIndexParameters().Length == 0))
            {
                property.SetValue(this, property.GetValue(partition));
            }
            OwerDisk = disk;
        }

        /// <summary>
        /// The partition's state in a clone layout.
        /// </summary>
        [IgnoreDataMember]
        public PartState CurrentState { get; set; }

        /// <summary>
        /// The BitLocker volumes on the partition; null for none.
        /// </summary>
        [IgnoreDataMember]
        public System.Collections.Generic.List<PartitionInfo> BitlockerParts { get; set; }

        /// <summary>
        /// The BitLocker lock state as the clone records write it.
        /// </summary>
        [IgnoreDataMember]
        public string LockState => HasBitLocker ? "(" + Bitlocker_status + ")" : string.Empty;

        /// <summary>
        /// The size the partition had before the clone.
        /// </summary>
        [IgnoreDataMember]
        public double OriginTotalSize { get; set; }

        /// <summary>
        /// The drive of the running preinstall system (X:).
        /// </summary>
        [IgnoreDataMember]
        public bool IsWinPE => string.Equals(Mount_point, "X", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Whether the entry only holds a drive letter that can be given out.
        /// </summary>
        [IgnoreDataMember]
        public bool IsLetterAllocablePart { get; set; }

        [IgnoreDataMember]
        public bool IsAllowDelete { get; set; } = true;

        [IgnoreDataMember]
        public bool IsSuppertRepairBoot { get; set; }

    }
}
