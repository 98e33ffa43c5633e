namespace WindowsPartitionManager.Models
{
    using ProtoBuf;
    using DataFormat = ProtoBuf.DataFormat;
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Windows;
    using TSEmbeddedPurchase;
    using WindowsPartitionManager;

    [ProtoContract]
    public class DiskInfo : SelectedBindBase
    {
        private bool isSource;
        private bool isTarget;
        private string deviceName;
        private int nativeDiskIndex;
        private bool isExpanded;
        private bool isEnabled;
        private bool isEnabledTooltip;
        private double totalUsedSize;
        private DataParseStatus status;
        public int _earseProgress;
        public long _earseSize;
        public long _earseTotalSize;
        private ShowSmartInfo diskSmartInfo;
        private bool isAllBitLocker;

        [ProtoMember(1), DataMember(Name="uuid")]
        public string Uuid { get; set; }

        [ProtoMember(2), DataMember(Name="device_id")]
        public string Device_id { get; set; }

        /// <summary>
        /// Tag numbers are the wire contract and must stay unchanged. FixedSize encodes the value
        /// as a fixed-width field instead of a varint.
        /// </summary>
        [ProtoMember(3, DataFormat=DataFormat.FixedSize), DataMember(Name="index")]
        public int Index { get; set; }

        [ProtoMember(4, DataFormat=DataFormat.FixedSize), DataMember(Name="total_size")]
        public long Total_size { get; set; }

        /// <summary>
        /// This has no ProtoMember or DataMember, so it is not serialized. It travels only through
        /// DeepCopy.
        /// </summary>
        public int Volume_number { get; set; }

        [ProtoMember(5), DataMember(Name="name")]
        public string Name { get; set; }

        [ProtoMember(6), DataMember(Name="is_external")]
        public bool Is_external { get; set; }

        /// <summary>
        /// Enum-typed properties are serialized through these int wrappers, and Disk_type itself
        /// carries no serialization attribute.
        /// </summary>
        [ProtoMember(7, DataFormat=DataFormat.FixedSize), DataMember(Name="disk_type")]
        public int EnumDiskType
        {
            get => (int)this.Disk_type;
            set => this.Disk_type = (DiskMediaType)value;
        }

        public DiskMediaType Disk_type { get; set; }

        [ProtoMember(8, DataFormat=DataFormat.FixedSize), DataMember(Name="device_type")]
        public int EnumDiskDeviceType
        {
            get => (int)this.Device_type;
            set => this.Device_type = (DeviceType)value;
        }

        public DeviceType Device_type { get; set; }

        [DataMember(Name="dpt_type"), ProtoMember(9, DataFormat=DataFormat.FixedSize)]
        public int EnumDiskPTType
        {
            get => (int)this.Dpt_type;
            set => this.Dpt_type = (PartitionTableType)value;
        }

        public PartitionTableType Dpt_type { get; set; }

        [ProtoMember(10), DataMember(Name="serial_number")]
        public string Serial_number { get; set; }

        [ProtoMember(11), DataMember(Name="is_dynamic")]
        public bool Is_dynamic { get; set; }

        /// <summary>
        /// This field is JSON-only and has no protobuf tag.
        /// </summary>
        [DataMember(Name="sector_size")]
        public long Sector_size { get; set; }

        [DataMember(Name="is_system_disk"), ProtoMember(12)]
        public bool Is_system_disk { get; set; }

        [DataMember(Name="is_migrate"), ProtoMember(13)]
        public bool Is_migrate { get; set; }

        [DataMember(Name="bus_type"), ProtoMember(15, DataFormat=DataFormat.FixedSize)]
        public int EnumBustype
        {
            get => (int)this.Bus_type;
            set => this.Bus_type = (InterfaceType)value;
        }

        public InterfaceType Bus_type { get; set; }

        [ProtoMember(16, DataFormat=DataFormat.FixedSize), DataMember(Name="media_attr")]
        public int EnumMediaAttr
        {
            get => (int)this.Media_attr;
            set => this.Media_attr = (MeidaType)value;
        }

        public MeidaType Media_attr { get; set; }

        [DataMember(Name="signature"), ProtoMember(17, DataFormat=DataFormat.FixedSize)]
        public uint Signature { get; set; }

        [ProtoMember(0x12), DataMember(Name="guid")]
        public string Guid { get; set; }

        [ProtoMember(0x1a), DataMember(Name="usable_end_offset")]
        public long Usable_end_offset { get; set; }

        [DataMember(Name="vendor_name"), ProtoMember(0x1b)]
        public string Vendor_name { get; set; }

        /// <summary>
        /// The partition table type a pending task gives the disk (a PartitionTableType name);
        /// null when no task changes it.
        /// </summary>
        [IgnoreDataMember]
        public string UpdatePartitionStyle { get; set; }

        /// <summary>
        /// The master boot record as read from the disk, and as a task will write it.
        /// </summary>
        [IgnoreDataMember]
        public object RawMbrInfo { get; set; }

        [IgnoreDataMember]
        public MbrDiskHeadInfo CurrMbrInfo { get; set; }

        [ProtoMember(14), DataMember(Name="partitions")]
        public ObservableCollection<PartitionInfo> Partitions { get; set; } = new ObservableCollection<PartitionInfo>();

        [IgnoreDataMember]
        public bool IsAllBitLocker
        {
            get
            {
                // True when there are no partitions, or when none is a partition whose type is
                // outside Data, Any, System, Primary and Unknown, has a positive size, and has
                // HasBitLocker set without IsBitLocker.
                return (!this.Partitions.Any<PartitionInfo>() || !this.Partitions.Any<PartitionInfo>(e =>
                    e.Partition_type != PartitionType.Data &&
                    e.Partition_type != PartitionType.Any &&
                    e.Partition_type != PartitionType.System &&
                    e.Partition_type != PartitionType.Primary &&
                    e.Partition_type != PartitionType.Unknown &&
                    e.IsBitLocker == false &&
                    e.HasBitLocker == true &&
                    e.Total_size > 0)
                    );
            }
            // The getter always recomputes from Partitions, so a value stored here is never read
            // back.
            set => this.isAllBitLocker = value;
        }

        /// <summary>
        /// The partitions that take a slot of an MBR table: the primary ones and the extended one.
        /// </summary>
        [IgnoreDataMember]
        public int PartitionMbrCount => Partitions.Count(e => e.Partition_type.HasFlag(PartitionType.Primary) || e.Partition_type.HasFlag(PartitionType.Extended));

        [IgnoreDataMember]
        public bool IsSource
        {
            get => this.isSource;
            set => this.isSource = value;
        }

        [IgnoreDataMember]
        public bool IsTarget
        {
            get => this.isTarget;
            set => this.isTarget = value;
        }

        [IgnoreDataMember]
        public string DeviceName
        {
            get => this.deviceName;
            set => this.deviceName = value;
        }

        [IgnoreDataMember]
        public int NativeDiskIndex
        {
            get => this.nativeDiskIndex;
            set => this.nativeDiskIndex = value;
        }

        [IgnoreDataMember]
        public bool IsEnabled
        {
            get =>this.isEnabled;
            set => this.isEnabled = value;
        }

        [IgnoreDataMember]
        public bool IsEnabledTooltip
        {
            get => this.isEnabledTooltip;
            set => this.isEnabledTooltip = value;
        }

        [IgnoreDataMember]
        public bool IsExpanded
        {
            get => this.isExpanded;
            set => this.isExpanded = value;
        }

        [IgnoreDataMember]
        public double Total_Used_Size
        {
            get
            {
                long usedSize = 0L;
                // RemoveUnusedPart runs on a ToList copy, so the Partitions collection itself is
                // left unchanged.
                this.Partitions.ToList().RemoveUnusedPart().ForEach(delegate (PartitionInfo e)
                {
                    // Partitions with an unknown file system add nothing. For example, sizes 1000
                    // and 500 with free space 400 and 100 give 600 + 400 = 1000.
                    if (e.System_type != FileSystemType.Unknown)
                    {
                        usedSize += (long)(e.Total_size - e.Free_size);
                    }
                });
                return (double)usedSize;
            }
            // The getter always recomputes from Partitions, so a value stored here is never read
            // back.
            set => this.totalUsedSize = value;
        }

        [IgnoreDataMember]
        public DataParseStatus Status
        {
            get => this.status;
            set => this.status = value;
        }

        [IgnoreDataMember]
        public int EarseProgress
        {
            get => this._earseProgress;
            set => SetProperty(ref this._earseProgress, value);
        }

        [IgnoreDataMember]
        public long EarseSize
        {
            get => this._earseSize;
            set => this._earseSize = value;
        }

        [IgnoreDataMember]
        public long EarseTotalSize
        {
            get => this._earseTotalSize;
            set => this._earseTotalSize = value;
        }

        [IgnoreDataMember]
        public ShowSmartInfo DiskSmartInfo
        {
            get => this.diskSmartInfo;
            set => this.diskSmartInfo = value;
        }

        [DataMember(Name="is_support_trim"), ProtoMember(22)]
        public bool Is_support_trim { get; set; }

        [DataMember(Name="product_name"), ProtoMember(0x17)]
        public string Product_name { get; set; }

        [DataMember(Name="partition_count"), ProtoMember(0x18)]
        public int Partition_count { get; set; }

        [DataMember(Name="usable_start_offset"), ProtoMember(0x19)]
        public long Usable_start_offset { get; set; }

        /// <summary>
        /// Bad sectors the last scans of the disk found.
        /// </summary>
        [IgnoreDataMember]
        public int TotalBadSectorCount { get; set; }

        /// <summary>
        /// An operation on this disk may only use its free space.
        /// </summary>
        [IgnoreDataMember]
        public bool UseOnlyFreeSpace { get; set; }

        /// <summary>
        /// The unallocated space is listed before the partitions.
        /// </summary>
        [IgnoreDataMember]
        public bool UnAllocSpaceShowFirst { get; set; }

        [IgnoreDataMember]
        public DiskExtraInfo DiskExtraInfo { get; } = new DiskExtraInfo();

        public DiskInfo DeepCopy()
        {
            DiskInfo copy = new DiskInfo();
            // The copy holds the same PartitionInfo instances as this disk, so changing one
            // partition shows in both disks.
            this.Partitions.ToList().ForEach(e => copy.Partitions.Add(e));
            copy.Signature = this.Signature;
            copy.Media_attr = this.Media_attr;
            copy.Device_id = this.Device_id;
            copy.Index = this.Index;
            copy.Total_size = this.Total_size;
            copy.Name = this.Name;
            copy.Volume_number = this.Volume_number;
            copy.Disk_type = this.Disk_type;
            copy.Device_type = this.Device_type;
            copy.Dpt_type = this.Dpt_type;
            copy.Serial_number = this.Serial_number;
            copy.Guid = this.Guid;
            copy.Bus_type = this.Bus_type;
            copy.Uuid = this.Uuid;
            copy.Sector_size = this.Sector_size;
            copy.Is_dynamic = this.Is_dynamic;
            copy.Is_migrate = this.Is_migrate;
            copy.Is_external = this.Is_external;
            copy.Usable_end_offset = this.Usable_end_offset;
            copy.Vendor_name = this.Vendor_name;
            copy.Is_system_disk = this.Is_system_disk;
            copy.Is_support_trim = this.Is_support_trim;
            // Taken from the copied collection rather than this disk's Partition_count field, so
            // the count matches the partitions actually copied.
            copy.Partition_count = copy.Partitions.Count;
            copy.Usable_start_offset = this.Usable_start_offset;
            copy.Product_name = this.Product_name;

            return copy;
        }

        public DiskInfo SelectDeepCopy()
        {            
            DiskInfo diskInfo = this.DeepCopy();
            if (diskInfo.Partitions.Count <= 0)
            {
                return diskInfo;
            }
            // Sorting by start offset lets each partition be measured against the one just before
            // it on the disk.
            var partitions = diskInfo.Partitions.ToList().RemoveUnusedPart()
                .OrderBy(e => e.Disk_offset)
                .ToList();

            // The ordered list was built first, so clearing the collection here loses nothing. The
            // cleared list is then refilled in disk order with RemoveUnusedPart applied.
            diskInfo.Partitions.Clear();
            for (var i = 0; i < partitions.Count; i++)
            {
                var item = partitions[i];
                if (i == 0)
                {
                    // The first partition has no predecessor, so it gets its own size.
                    item.Usable_Size = item.Total_size;
                }
                else
                {
                    PartitionInfo previous = partitions[i - 1];
                    // This is the gap between the previous partition's end and this partition's
                    // start. For example, a previous partition at 1024 with size 4096 ends at
                    // 5120, and a start at 6144 gives 1024.
                    item.Usable_Size = item.Disk_offset - (previous.Disk_offset + previous.Total_size);
                }

                if (i == partitions.Count - 1)
                {
                    // This is the space left after the last partition up to Total_size. For
                    // example, disk 10000, start 6144 and size 2000 give 1856.
                    item.LastUsedSize = ((diskInfo.Total_size - item.Disk_offset) - item.Total_size);
                }
                diskInfo.Partitions.Add(item);
            }
            return diskInfo;
        }

        public DiskInfo CopyWithoutVolume()
        {
            DiskInfo copy = this.DeepCopy();
            // Only layout fields are kept and the other partition fields are left at their
            // defaults. Partition_count keeps the count set by DeepCopy.
            copy.Partitions = new ObservableCollection<PartitionInfo>(this.Partitions
                .ToList()
                .Select(e => new PartitionInfo()
                {
                    Index = e.Index,
                    Partition_type = e.Partition_type,
                    Disk_offset = e.Disk_offset,
                    Total_size = e.Total_size,
                    Usable_Size = e.Usable_Size
            }));
            return copy;
        }

        public static bool IsSupportAdjust(DiskInfo disk, out PartitionInfo firstPart)
        {
            firstPart = null;
            // A disk with no partitions counts as adjustable, and firstPart stays null.
            if (disk.Partitions.Count <= 0)
            {
                return true;
            }
            // The first partition is the one with the lowest start offset after unused entries are
            // removed.
            PartitionInfo testResult = disk.Partitions.ToList().RemoveUnusedPart().OrderBy(e => e.Disk_offset).ToList().FirstOrDefault();
            firstPart = testResult;
            if (testResult != null) {
                return IsSupportAdjust(testResult);
            } else {
                // Partitions exist but all were removed as unused, so the disk is not adjustable.
                return false;
            }

        }

        public static bool IsSupportAdjust(PartitionInfo part)
        {
            bool result = false;
            // System partitions are never adjustable.
            if (part.Partition_type == PartitionType.System)
            {
                result = false;
            }
            else
            {
                string volumeName = "";
                part.GetDiskPartitionInfo(out volumeName, "Volume{", "}");
                // Blocked only when an IFreeEditionCustomer is registered and the volume name
                // contains "Volume{". Without that registration every non-system partition is
                // adjustable.
                if (ObjectContainer.IsRegistered<IFreeEditionCustomer>() && volumeName.Contains("Volume{"))
                {
                    result = false;
                }
                else
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// The disk's partition list is opened for picking.
        /// </summary>
        [IgnoreDataMember]
        public bool IsDiskListSelect { get; set; }

        /// <summary>
        /// The user allowed a removable USB disk to be picked although it is not a valid target.
        /// </summary>
        [IgnoreDataMember]
        public bool RemovableUsbDiskInvalidCanSelect { get; set; }

        /// <summary>
        /// The disk holds an EFI system partition.
        /// </summary>
        [IgnoreDataMember]
        public bool IsEFIBootPartExist => Partitions.Any(p => p.IsEFIBootPartition);

        /// <summary>
        /// The count the boot repair shows for the disk's EFI partitions.
        /// </summary>
        [IgnoreDataMember]
        public int ShowEFICount { get; set; }

        /// <summary>
        /// What stands against repairing the disk's boot: a dynamic disk, a running Windows PE, or
        /// nothing.
        /// </summary>
        [IgnoreDataMember]
        public DiskSecurityType DiskSecurityTypes
        {
            get
            {
                if (Is_dynamic)
                {
                    return DiskSecurityType.DynamicDisk;
                }
                if (WindowsPartitionManager.Helper.PublicConfig.IsPE)
                {
                    return DiskSecurityType.CurrSystemIsWindowsPE;
                }
                return DiskSecurityType.Normal;
            }
        }

        #region 分区恢复

        /// <summary>
        /// The disk comes with the recovery.
        /// </summary>
        [IgnoreDataMember]
        public bool IfNew { get; set; }

        /// <summary>
        /// The disk is gone since it was last read.
        /// </summary>
        [IgnoreDataMember]
        public bool IfDeleted { get; set; }

        [IgnoreDataMember]
        public DiskState DiskState { get; set; }

        /// <summary>
        /// The drive letters shown for the disk.
        /// </summary>
        [IgnoreDataMember]
        public string DriveLetter { get; set; }

        /// <summary>
        /// The disk's partition table and size, for the log.
        /// </summary>
        [IgnoreDataMember]
        public string RoughStyle => $"{Dpt_type} {Total_size}";

        /// <summary>
        /// The volumes the disk holds after the recovery.
        /// </summary>
        [IgnoreDataMember]
        public System.Collections.Generic.List<Volume> Volumes { get; set; }

        /// <summary>
        /// Every partition of the disk, the logical ones included.
        /// </summary>
        [IgnoreDataMember]
        public System.Collections.Generic.List<PartitionInfo> AllPartitions => Partitions.ToList();

        #endregion

        private bool? existOEMPartition;

        /// <summary>
        /// The disk holds an OEM recovery partition; read from its partitions until an OEM repair
        /// sets it.
        /// </summary>
        [IgnoreDataMember]
        public bool ExistOEMPartition
        {
            get => existOEMPartition ?? Partitions.Any(p => p.Partition_type.HasFlag(PartitionType.Recovery));
            set => existOEMPartition = value;
        }

        /// <summary>
        /// The disk's device path, as the clone pages name a physical disk.
        /// </summary>
        [IgnoreDataMember]
        public string PhysicalDiskIndex => @"\\.\PhysicalDrive" + Index;

        private DiskInfo preDiskInfo;

        /// <summary>
        /// The disk as it was before the planned changes; the disk itself until another is set.
        /// </summary>
        [IgnoreDataMember]
        public DiskInfo PreDiskInfo => preDiskInfo ?? this;

        public void ChangePreDiskInfo(DiskInfo disk)
        {
            preDiskInfo = disk;
        }

        /// <summary>
        /// The partitions the disk will have after the planned changes.
        /// </summary>
        [IgnoreDataMember]
        public System.Collections.Generic.List<PartitionInfo> ModifiedPartitions { get; } = new System.Collections.Generic.List<PartitionInfo>();

        /// <summary>
        /// True when nothing on the disk is allocated.
        /// </summary>
        [IgnoreDataMember]
        public bool IsDiskUnlocate => Partitions.All(e => e.Origin_partition_type == OriginPartitionType.Unallocated);

        /// <summary>
        /// Set for a virtual disk file the program has opened.
        /// </summary>
        [IgnoreDataMember]
        public bool IsOpenVirtualDisk { get; set; }

        /// <summary>
        /// Set for a disk that a cloud drive provides.
        /// </summary>
        [IgnoreDataMember]
        public bool IsCloudDrive { get; set; }

        /// <summary>
        /// The primary and extended partitions the disk shows (at most four on MBR).
        /// </summary>
        [IgnoreDataMember]
        public int DisplayPrimaryCount => Partitions.Count(e => e.IsDisplayPartition && e.DrivePartitionShortType != ShortPartitionType.Logical);

        [IgnoreDataMember]
        public bool IsHaveAllocatable => Partitions.Any(e => e.IsAllocatableSpace);

        public DiskInfo()
        {
        }

        /// <summary>
        /// A copy of the disk with copies of its partitions, which belong to the copy.
        /// </summary>
        public DiskInfo(DiskInfo disk)
        {
            foreach (var property in typeof(DiskInfo).GetProperties().Where(e => e.CanRead && e.CanWrite && e.GetIndexParameters().Length == 0))
            {
                property.SetValue(this, property.GetValue(disk));
            }
            Partitions = new ObservableCollection<PartitionInfo>(disk.Partitions.Select(e => new PartitionInfo(e, this)));
        }

        /// <summary>
        /// The disk's number as the clone pages show it.
        /// </summary>
        [IgnoreDataMember]
        public string Column1Text => Index.ToString();

        public override string ToString()
        {
            return Column1Text;
        }

        /// <summary>
        /// Whether the disk is the clone's source, its target or neither.
        /// </summary>
        [IgnoreDataMember]
        public DiskStateType CurrentStateType
        {
            get => IsSource ? DiskStateType.source : IsTarget ? DiskStateType.target : DiskStateType.other;
            set
            {
                IsSource = value == DiskStateType.source;
                IsTarget = value == DiskStateType.target;
            }
        }

        /// <summary>
        /// Whether the disk can be chosen for a clone, and the icon its row shows for it.
        /// </summary>
        [IgnoreDataMember]
        public bool CanConvert { get; set; }

        [IgnoreDataMember]
        public string Column4Icon { get; set; }

        /// <summary>
        /// The drive letters the disk's new partitions can take.
        /// </summary>
        [IgnoreDataMember]
        public System.Collections.Generic.List<string> AllocPartitionLetter { get; set; } = new System.Collections.Generic.List<string>();

        /// <summary>
        /// The disk's place in the clone lists, and the size text shown for it.
        /// </summary>
        [IgnoreDataMember]
        public int DiskOrderNum { get; set; }

        [IgnoreDataMember]
        public string DiskMemo { get; set; }

        /// <summary>
        /// The version of the Windows on the disk; null when none.
        /// </summary>
        [IgnoreDataMember]
        public string OSVersion => Partitions.Select(e => e.WindowsVersion).FirstOrDefault(e => !string.IsNullOrEmpty(e));

        [IgnoreDataMember]
        public bool IsESPPart => Partitions.Any(e => e.Partition_type.HasFlag(PartitionType.EFI));

        [IgnoreDataMember]
        public bool IsSysPart => Partitions.Any(e => e.Is_system_partition);

        [IgnoreDataMember]
        public int BitlockerPartCount => Partitions.Count(e => e.HasBitLocker);

        /// <summary>
        /// Marks the disk as the clone's source when it is the given source disk.
        /// </summary>
        public void CmpDiskCMparts(DiskInfo source)
        {
            IsSource = source != null && source.Index == Index;
        }

        /// <summary>
        /// True when the disk is the clone's source itself.
        /// </summary>
        public bool GetDirectSource()
        {
            return IsSource;
        }

        /// <summary>
        /// After a clone: the temporary partitions it made on the disk become the disk's own.
        /// </summary>
        public void ExclusivePart(string mode)
        {
            foreach (PartitionInfo partition in Partitions.Where(e => e.CurrentState == PartState.TEMP))
            {
                partition.CurrentState = PartState.NEW;
            }
        }
    }
}
