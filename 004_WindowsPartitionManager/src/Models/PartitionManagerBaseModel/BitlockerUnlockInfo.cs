using System;using System.Threading.Tasks;namespace WindowsPartitionManager.Models.PartitionManagerBaseModel
{
    /// <summary>
    /// Groups the disk, the partition and the operation kind for one BitLocker action, so they
    /// travel together.
    /// </summary>
    public class BitlockerUnlockInfo
    {
        /// <summary>
        /// 操作所有者类型
        /// </summary>
        public DiskInfo LockOwerDisk
        {
            get;set;
        }

        /// <summary>
        /// 操作的分区
        /// </summary>
        public PartitionInfo LockPartition
        {
            get;
            set;
        }

        /// <summary>
        /// 加锁类型
        /// </summary>
        public PartitionOperationType OperationType
        {
            get;
            set;
        }

        /// <summary>
        /// The locked partition as the log names it: mount point, offset, number, the disk's
        /// partition table and volume label.
        /// </summary>
        public Tuple<string, long, string, string, string> DescribeForLog()
        {
            return Tuple.Create(LockPartition?.Mount_point, LockPartition?.Disk_offset ?? 0, LockPartition?.Index.ToString(), LockOwerDisk?.Dpt_type.ToString(), LockPartition?.Name);
        }
    }
}
