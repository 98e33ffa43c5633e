using System;
using System.Collections.Generic;
using System.Linq;
using WindowsPartitionManager.Helper;

namespace WindowsPartitionManager.Models
{
    public class PartitionOperation : SelectedBindBase
    {
        public PartitionOperation(PartitionOperationType type)
        {
            _type = type;
        }

        PartitionOperationType _type;
        /// <summary>
        /// Setters go through SetProperty from SelectedBindBase instead of assigning the field
        /// directly. Assigning the field directly would skip whatever that base method does on a
        /// change.
        /// </summary>
        public PartitionOperationType Type { get { return _type; } set { SetProperty(ref _type, value); } }


        bool _isEnabled;
        public bool IsEnabled { get { return _isEnabled; } set { SetProperty(ref _isEnabled, value); } }

        string _attachedValue;
        public string AttachedValue { get { return _attachedValue; } set { SetProperty(ref _attachedValue, value); } }

        string _gaEntrySource;
        public string GaEntrySource { get { return _gaEntrySource; } set { SetProperty(ref _gaEntrySource, value); } }

        /// <summary>
        /// The partition a queued operation works on.
        /// </summary>
        public PartitionInfo Partition { get; set; }

        public string PartitionID => Partition?.Uuid;

        /// <summary>
        /// The number of the disk the operation works on.
        /// </summary>
        public int IndexID { get; set; }

        /// <summary>
        /// The size in bytes the partition is to have; null where the operation does not size it.
        /// </summary>
        public double? TotalSize { get; set; }

        /// <summary>
        /// Why the operation was queued, as the log shows it.
        /// </summary>
        public string OperationDisplayDetailInfo { get; set; }

        /// <summary>
        /// Ties the steps of one operation together.
        /// </summary>
        public string RelatedGuid { get; set; }

        /// <summary>
        /// The operation takes the partition under the cursor as its target.
        /// </summary>
        public bool CursorTargetArgument { get; set; }

        /// <summary>
        /// The operation deletes the partition under the cursor.
        /// </summary>
        public bool CursorDeleteTargetPartitionObject { get; set; }

        /// <summary>
        /// The operation keeps the partition's size, so the size limits do not apply to it.
        /// </summary>
        public bool n9erZqqFGQ { get; set; }
    }

    #region part recovery

    /// <summary>
    /// Scan request sent to the recovery service. These message classes are plain get/set pairs
    /// with no checks, so any value, including null, is stored as given.
    /// </summary>
    public class PartRecoveryPipeMsgScanSendInfo
    {
        private bool _is_unllocated;
        private string _disk_id;
        private List<ScanPartition> _scan_partition;
        private ScanType _scan;

        public bool Is_unllocated { get => _is_unllocated; set => _is_unllocated = value; }

        public string Disk_id { get => _disk_id; set => _disk_id = value; }

        /// <summary>
        /// A null list is kept as null; nothing here replaces it with an empty list.
        /// </summary>
        public List<ScanPartition> Scan_partition { get => _scan_partition; set => _scan_partition = value; }

        public ScanType Scan { get => _scan; set => _scan = value; }
    }
    /// <summary>
    /// Nothing ties Length to Start_offset, so a zero or negative Length is kept as given.
    /// </summary>
    public class ScanPartition
    {
        private long _start_offset;
        private long _length;

        public long Start_offset { get => _start_offset; set => _start_offset = value; }

        public long Length { get => _length; set => _length = value; }
    }

    /// <summary>
    /// Progress and Total are int, while the byte counters are long. Sizes beyond int range must
    /// travel in Current_byte and Total_unlocated_size.
    /// </summary>
    public class PartRecoveryPipeMsgScanProgressReceiveInfo
    {
        private int _progress;
        private int _total;

        private long _current_byte;
        private long _total_unlocated_size;

        public int Progress { get => _progress; set => _progress = value; }

        public int Total { get => _total; set => _total = value; }

        public long Current_byte { get => _current_byte; set => _current_byte = value; }

        public long Total_unlocated_size { get => _total_unlocated_size; set => _total_unlocated_size = value; }
    }

    public class PartRecoveryPipeMsgPartInfoReceiveInfo
    {
        PartRecoveryVolumeInfo _volume_info;
        bool _is_healthy;

        public PartRecoveryVolumeInfo Volume_info { get => _volume_info; set => _volume_info = value; }

        /// <summary>
        /// The setter only stores the value and does no other work.
        /// </summary>
        public bool Is_healthy
        {
            get => _is_healthy;
            set
            {
                _is_healthy = value;
            }
        }
    }

    public class PartRecoveryVolumeInfo
    {
        string _name;
        string _uuid;
        string _device_id;
        long _disk_offset;
        long _block_size;
        long _total_size;
        FileSystemType _filesystem_type;
        long _free_size;
        bool _is_used_disk_id;

        public string Name { get => _name; set => _name = value; }
        public string Uuid { get => _uuid; set => _uuid = value; }
        public string Device_id { get => _device_id; set => _device_id = value; }
        public long Disk_offset { get => _disk_offset; set => _disk_offset = value; }
        public long Block_size { get => _block_size; set => _block_size = value; }
        public long Total_size { get => _total_size; set => _total_size = value; }
        public FileSystemType Filesystem_type { get => _filesystem_type; set => _filesystem_type = value; }
        public long Free_size { get => _free_size; set => _free_size = value; }

        public bool Is_used_disk_id { get => _is_used_disk_id; set => _is_used_disk_id = value; }
    }

    /// <summary>
    /// Repair order for one disk. Deletions carry only a start offset, while creations carry full
    /// placement, type and flags. These types set no order between the two lists.
    /// </summary>
    public class PartRecoveryPipeMsgRepairtoOwnerSendInfo
    {
        string _disk_id;
        List<DeletePartition> _delete_partitions;
        List<CreatePartition> _create_partitions;

        public string Disk_id { get => _disk_id; set => _disk_id = value; }
        public List<DeletePartition> Delete_partitions { get => _delete_partitions; set => _delete_partitions = value; }
        public List<CreatePartition> Create_partitions { get => _create_partitions; set => _create_partitions = value; }
    }

    /// <summary>
    /// An entry is identified by Start_offset alone, so two entries with the same offset cannot be
    /// told apart.
    /// </summary>
    public class DeletePartition
    {
        long _start_offset;
        public long Start_offset { get => _start_offset; set => _start_offset = value; }

        /// <summary>
        /// The partition's GUID.
        /// </summary>
        public Guid Guid { get; set; }

        /// <summary>
        /// The partition starts a system.
        /// </summary>
        public bool IfSystemPartition { get; set; }

        /// <summary>
        /// Why the partition is removed.
        /// </summary>
        public string Annotation { get; set; }

        public static DeletePartition TransDeletePartition(PartitionInfo partition)
        {
            return new DeletePartition { Start_offset = partition.Disk_offset, Guid = partition.Id, IfSystemPartition = partition.Is_system_partition, Annotation = partition.Annotation };
        }

        public static List<DeletePartition> TransDeletePartitions(IEnumerable<PartitionInfo> partitions)
        {
            return partitions?.Select(TransDeletePartition).ToList() ?? new List<DeletePartition>();
        }

        /// <summary>
        /// The boot partitions of the system disk, as many as the boot configuration names.
        /// </summary>
        public static List<DeletePartition> TransDeletePartitions(uint bcdPartitionCount)
        {
            return TransDeletePartitions(new BcdPartitionReader(bcdPartitionCount).Partitions);
        }

        /// <summary>
        /// The list as the recovery request carries it: each partition once, in start order.
        /// </summary>
        public static List<DeletePartition> TransDeletePartitionCollections(List<DeletePartition> partitions)
        {
            return partitions.GroupBy(p => p.Start_offset).Select(g => g.First()).OrderBy(p => p.Start_offset).ToList();
        }
    }

    /// <summary>
    /// Health and Fs_type are carried per created partition, beside its placement.
    /// </summary>
    public class CreatePartition
    {
        long _start_offset;
        long _offset_length;

        bool _is_mainpartition;

        bool _health;
        FileSystemType _fs_type;

        public long Start_offset { get => _start_offset; set => _start_offset = value; }
        public long Offset_length { get => _offset_length; set => _offset_length = value; }

        public bool Is_mainpartition { get => _is_mainpartition; set => _is_mainpartition = value; }
        public bool Health { get => _health; set => _health = value; }
        public FileSystemType Fs_type { get => _fs_type; set => _fs_type = value; }

        /// <summary>
        /// The partition as the user knows it, for the messages.
        /// </summary>
        public string FriendlyPath { get; set; }

        /// <summary>
        /// The list as the recovery request carries it: a copy, in start order.
        /// </summary>
        public static List<CreatePartition> TransCreatePartitionCollections(List<CreatePartition> partitions)
        {
            return partitions.OrderBy(p => p.Start_offset).ToList();
        }
    }

    #endregion
}
