namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// What the lost-partition screen hands back to the main page: a repair of the partition table,
    /// or a recovery of the found partitions to another disk.
    /// </summary>
    public enum RepairLostOperateType
    {
        REPAIR,
        RECOVERY
    }
}
