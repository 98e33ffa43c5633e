/*
 * Describes one volume in two layers: the fields marked with ProtoMember and DataMember form its
 * serialized shape, and those marked IgnoreDataMember hold display and recovery state that stays
 * in memory. Each enum-valued fact is serialized through an int wrapper property whose accessors
 * cast to and from a typed property that carries no serialization attribute, so both always read
 * the same value. For partition recovery, a volume is built either from a found partition or from
 * an unallocated stretch, keeps that partition in AssociatedPartitions, and can turn its own span
 * back into a new partition. Copy duplicates the descriptive and display fields only.
 */
namespace WindowsPartitionManager.Models
{
    using ProtoBuf;
    using DataFormat = ProtoBuf.DataFormat;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;
    using System.Windows;

    [ProtoContract]
    public class Volume : SelectedBindBase
    {
        /// <summary>
        /// The ProtoMember numbers run from 1 to 21 (0x10 to 0x15 are 16 to 21) and are what
        /// protobuf-net writes on the wire, so renumbering or reusing one makes data written
        /// earlier read into the wrong property. NoInlining on every accessor here only stops the
        /// JIT from inlining them.
        /// </summary>
        [ProtoMember(1), DataMember(Name="uuid")]
        public string Uuid { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [ProtoMember(2), DataMember(Name="device_id")]
        public string Device_id { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [ProtoMember(3), DataMember(Name="is_used_disk_id")]
        public bool Is_used_disk_id { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [ProtoMember(4), DataMember(Name="can_read")]
        public bool Can_read { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// DataFormat.FixedSize makes protobuf-net write this int as four fixed bytes instead of a
        /// variable-length varint; the ulong fields below with the same option take eight. The
        /// setter casts any int straight to FileSystemType, so a number that names no member is
        /// kept as is rather than rejected.
        /// </summary>
        [DataMember(Name="filesystem_type"), ProtoMember(5, DataFormat=DataFormat.FixedSize)]
        public int EnumSystemType
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return (int)Filesystem_type; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { Filesystem_type = (FileSystemType)value; }
        }

        /// <summary>
        /// Holds the value EnumSystemType serializes; it has no ProtoMember of its own, so
        /// protobuf-net reaches it only through that wrapper.
        /// </summary>
        public FileSystemType Filesystem_type { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [ProtoMember(6), DataMember(Name="name")]
        public string Name { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [ProtoMember(7, DataFormat=DataFormat.FixedSize), DataMember(Name="index")]
        public int Index { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [DataMember(Name="disk_offset"), ProtoMember(8, DataFormat=DataFormat.FixedSize)]
        public ulong Disk_offset { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [ProtoMember(9), DataMember(Name="mount_point")]
        public string Mount_point { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [ProtoMember(10, DataFormat=DataFormat.FixedSize), DataMember(Name="total_size")]
        public ulong Total_size { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [DataMember(Name="free_size"), ProtoMember(11, DataFormat=DataFormat.FixedSize)]
        public ulong Free_size { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [DataMember(Name="block_size"), ProtoMember(12, DataFormat=DataFormat.FixedSize)]
        public ulong Block_size { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Same int-wrapper pattern as EnumSystemType, here over Bitlocker_status; the wrappers at
        /// field numbers 19, 20 and 21 repeat it for disk media type, device type and partition
        /// type.
        /// </summary>
        [DataMember(Name="bitlocker_status"), ProtoMember(13, DataFormat=DataFormat.FixedSize)]
        public int EnumBitLockerStatus
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return (int)Bitlocker_status; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { Bitlocker_status = (BitLockerStatus)value; }
        }

        public BitLockerStatus Bitlocker_status { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [DataMember(Name="is_system_partition"), ProtoMember(14)]
        public bool Is_system_partition { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [DataMember(Name="is_lost_partition"), ProtoMember(15)]
        public bool Is_lost_partition { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [DataMember(Name="is_set_vmemory"), ProtoMember(0x10)]
        public bool Is_set_vmemory { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [DataMember(Name="disk_index"), ProtoMember(0x11, DataFormat=DataFormat.FixedSize)]
        public int Disk_index { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [DataMember(Name="is_external"), ProtoMember(0x12)]
        public bool Is_external { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [DataMember(Name="disk_type"), ProtoMember(0x13, DataFormat=DataFormat.FixedSize)]
        public int EnumDiskType
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return (int)Disk_type; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { Disk_type = (DiskMediaType)value; }
        }

        public DiskMediaType Disk_type { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [ProtoMember(20, DataFormat=DataFormat.FixedSize), DataMember(Name="device_type")]
        public int EnumDiskDeviceType
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return (int)Device_type; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { Device_type = (DeviceType)value; }
        }

        public DeviceType Device_type { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// CreateVolumeForUnallocatedPart sets Partition_type to UNALLOCATED_PARTITION, so this
        /// wrapper is where that marker reaches serialized data.
        /// </summary>
        [ProtoMember(0x15, DataFormat=DataFormat.FixedSize), DataMember(Name="partition_type")]
        public int EnumVoumeType
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return (int)Partition_type; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { Partition_type = (PartitionType)value; }
        }

        public PartitionType Partition_type { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Used_size is a double, unlike the ulong size fields, and is not filled by the
        /// constructors or factory here; it and the flags below are carried over by Copy but left
        /// out of serialization.
        /// </summary>
        [IgnoreDataMember]
        public double Used_size { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [IgnoreDataMember]
        public bool IsChecked { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [IgnoreDataMember]
        public bool IsEnabled { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [IgnoreDataMember]
        public bool IsExist { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [IgnoreDataMember]
        public bool IsHealthy { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [IgnoreDataMember]
        public bool IsMainPartition { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        #region 分区恢复

        /// <summary>
        /// Declaring the partition constructor removes the implicit parameterless one, so this
        /// empty constructor is what lets the object initializers in CreateVolumeForUnallocatedPart
        /// and Copy compile. It leaves AssociatedPartitions as the empty list from its initializer
        /// and every other field at its default.
        /// </summary>
        public Volume()
        {
        }

        /// <summary>
        /// The volume a found partition makes up.
        /// </summary>
        public Volume(BasicPartitionInfo partition)
        {
            // Only name, placement, size, file system, BitLocker status and partition type are
            // taken from the partition; Uuid, Index, Free_size and the other descriptive fields
            // stay at their defaults. The two casts turn the partition's offset and size into the
            // ulong form this class stores.
            Name = partition.Name;
            Mount_point = partition.Mount_point;
            Disk_offset = (ulong)partition.Disk_offset;
            Total_size = (ulong)partition.Total_size;
            Filesystem_type = partition.System_type;
            Bitlocker_status = partition.Bitlocker_status;
            Partition_type = partition.Partition_type;
            // Replaces the empty list from the property initializer with a list holding the same
            // partition object, so later changes to that partition are visible through the volume.
            AssociatedPartitions = new List<PartitionInfo> { partition };
        }

        /// <summary>
        /// The volume shown for free space.
        /// </summary>
        public static Volume CreateVolumeForUnallocatedPart(PartitionInfo partition)
        {
            // Total_size comes from the partition's Actual_size here, while Name, Filesystem_type
            // and the rest stay at defaults; the UNALLOCATED_PARTITION type is what sets such a
            // volume apart from one built from a found partition.
            return new Volume
            {
                Disk_offset = (ulong)partition.Disk_offset,
                Total_size = (ulong)partition.Actual_size,
                Partition_type = PartitionType.UNALLOCATED_PARTITION,
                AssociatedPartitions = new List<PartitionInfo> { partition }
            };
        }

        /// <summary>
        /// A partition for the volume, over its space; extendToStart and extendToEnd let it take in
        /// the free space before and after it.
        /// </summary>
        public PartitionInfo CreatePartitionInfo(string annotation, bool extendToStart, bool extendToEnd)
        {
            // Actual_size and ValidDataSize both take Total_size cast to long while Total_size is
            // copied unchanged, so a 1073741824-byte volume gives a partition with all three at
            // 1073741824. BelongStr repeats Name, IfNew is true on every result, and Extent
            // carries the two flags. The method builds a fresh object and changes neither the
            // volume nor its AssociatedPartitions.
            return new BasicPartitionInfo
            {
                Name = Name,
                Disk_offset = (long)Disk_offset,
                Actual_size = (long)Total_size,
                Total_size = Total_size,
                ValidDataSize = (long)Total_size,
                System_type = Filesystem_type,
                Annotation = annotation,
                BelongStr = Name,
                IfNew = true,
                Extent = new Extent(extendToStart, extendToEnd)
            };
        }

        /// <summary>
        /// The partitions the volume is made of.
        /// </summary>
        [IgnoreDataMember]
        public List<PartitionInfo> AssociatedPartitions { get; set; } = new List<PartitionInfo>();

        /// <summary>
        /// The partitions of the disk the volume takes the place of when it is recovered.
        /// </summary>
        [IgnoreDataMember]
        public List<PartitionInfo> ConvertPartitions { get; set; }

        /// <summary>
        /// The volumes of the disk once this one is recovered.
        /// </summary>
        [IgnoreDataMember]
        public List<Volume> ConvertVolumes { get; set; }

        /// <summary>
        /// RecommendToExtend and CanBeRecovered have no initializer, so they hold their type's
        /// default until recovery code sets them; ConvertPartitions and ConvertVolumes above
        /// likewise start as null, unlike AssociatedPartitions.
        /// </summary>
        [IgnoreDataMember]
        public RecommendToExtend RecommendToExtend { get; set; }

        [IgnoreDataMember]
        public CanBeRecovered CanBeRecovered { get; set; }

        /// <summary>
        /// What the recovery tells about keeping the volume's content.
        /// </summary>
        [IgnoreDataMember]
        public string PreserveVolumeTip { get; set; }

        /// <summary>
        /// The volume was found by the last scan.
        /// </summary>
        [IgnoreDataMember]
        public bool IsFresh { get; set; }

        /// <summary>
        /// The volume's file system could be read.
        /// </summary>
        [IgnoreDataMember]
        public bool IsValiadVolume { get; set; }

        /// <summary>
        /// The recovery recommends recovering the volume.
        /// </summary>
        [IgnoreDataMember]
        public bool IsRecommend { get; set; }

        [IgnoreDataMember]
        public bool IsIntersected { get; set; }

        /// <summary>
        /// The volume overlaps a partition the disk has now.
        /// </summary>
        [IgnoreDataMember]
        public bool IsIntersectedPartiton { get; set; }

        /// <summary>
        /// IsToDelete, IfNew and the other recovery flags start false and, like the rest of this
        /// region, are not set by Copy.
        /// </summary>
        [IgnoreDataMember]
        public bool IsToDelete { get; set; }

        [IgnoreDataMember]
        public bool IfNew { get; set; }

        /// <summary>
        /// The volume is locked behind an Intel VMD controller.
        /// </summary>
        [IgnoreDataMember]
        public bool HasLockedThroughVMD { get; set; }

        #endregion

        /// <summary>
        /// Copy builds a new Volume from the listed fields; the typed enum properties are copied,
        /// so the int wrappers follow them. Nothing from the recovery region is set, so the copy
        /// gets a fresh empty AssociatedPartitions and null or false for the rest, and nothing the
        /// base class holds is assigned here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Volume Copy()
        {
            return new Volume
            {
                Uuid = Uuid,
                Device_id = Device_id,
                Is_used_disk_id = Is_used_disk_id,
                Can_read = Can_read,
                Filesystem_type = Filesystem_type,
                Name = Name,
                Index = Index,
                Disk_offset = Disk_offset,
                Mount_point = Mount_point,
                Total_size = Total_size,
                Free_size = Free_size,
                Block_size = Block_size,
                Bitlocker_status = Bitlocker_status,
                Is_system_partition = Is_system_partition,
                Is_lost_partition = Is_lost_partition,
                Is_set_vmemory = Is_set_vmemory,
                Disk_index = Disk_index,
                Is_external = Is_external,
                Disk_type = Disk_type,
                Device_type = Device_type,
                Partition_type = Partition_type,
                Used_size = Used_size,
                IsChecked = IsChecked,
                IsEnabled = IsEnabled,
                IsExist = IsExist,
                IsHealthy = IsHealthy,
                IsMainPartition = IsMainPartition
            };
        }
    }
}
