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
    }
}
