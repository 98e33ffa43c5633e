using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Holds the context of one disk or partition action for usage reporting.
    /// </summary>
    public class PartitionManageGaContext
    {
        private string _ActionName;
        /// <summary>
        /// Defaults to true, so a partition action must set this to false explicitly.
        /// </summary>
        private bool _IsDiskAction = true;
        private string _EntrySource;
        private DiskInfo _Disk;
        private PartitionInfo _Partition;
        public string ActionName { get { return _ActionName; } set { _ActionName = value; } }

        public bool IsDiskAction { get { return _IsDiskAction; } set { _IsDiskAction = value; } }
        public string EntrySource { get { return _EntrySource; } set { _EntrySource = value; } }

        public DiskInfo Disk { get { return _Disk; } set { _Disk = value; } }

        public PartitionInfo Partition { get { return _Partition; } set { _Partition = value; } }

        /// <summary>
        /// The partition (or, for a disk action, the disk) the action is on.
        /// </summary>
        public string UniqueId => Partition?.Uuid ?? Disk?.Uuid;

        /// <summary>
        /// The id of the queued entry this action redoes; empty for a new action.
        /// </summary>
        public string OldOrderResultUniqueId { get; set; } = string.Empty;

        public string DiskId => Disk?.Device_id;

        public string DriveLetter => Partition?.Mount_point;

        public bool IsPE => WindowsPartitionManager.Global.Global.IsPE;

        /// <summary>
        /// Whether the action puts back the file system of a recovery partition.
        /// </summary>
        public bool RecoveryPartitionFileSystem { get; set; }

        public int IndexID { get; set; }

        public string OperationDisplayDetailInfo { get; set; }

        /// <summary>
        /// The id of the partition the action is on.
        /// </summary>
        public string PartitionIndex { get; set; }

        public FileSystemType FileSystemType { get; set; }

        public PartitionType PartitionType { get; set; }

        public string RelatedGuid { get; set; }

        /// <summary>
        /// The first 64 bytes of the partition's boot sector, as hex pairs.
        /// </summary>
        public string VBR0_64Byte { get; set; }
    }
}
