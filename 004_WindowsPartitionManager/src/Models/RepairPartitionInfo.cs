namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// One row of the partition-repair menu: a partition (null for a disk without partitions), or
    /// the backup that can restore such a disk, with the texts the row shows.
    /// </summary>
    public class RepairPartitionInfo
    {
        public PartitionInfo Partition { get; set; }

        public BackUpImageInfo BackUpImageInfo { get; set; }

        public int TargetDiskID { get; set; }

        public long TargetDiskSize { get; set; }

        public string PartitionDesc { get; set; }

        public string PartitionDescStar { get; set; }

        public string StatusDesc { get; set; }

        public string IconPath { get; set; }

        public WindowsVersionType WindowsVersion { get; set; }
    }
}
