namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The disks of a disk clone and what the clone owes afterwards.
    /// </summary>
    public class BasicInfo
    {
        public DiskInfo SourceDiskInfo { get; set; }

        public DiskInfo TargetDiskInfo { get; set; }

        public bool IsNeedRepairBoot { get; set; }

        /// <summary>
        /// The Windows version on the source.
        /// </summary>
        public string OsType { get; set; }

        /// <summary>
        /// True when the target already holds a system after the clone.
        /// </summary>
        public bool NewTargetDiskHasSys => TargetDiskInfo != null && Common.CommonHelper.IsOSinPartition(TargetDiskInfo.Partitions);
    }
}
