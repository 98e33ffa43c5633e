namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// What the partition-repair menu lists: every partition, the ones needing repair, or the
    /// partitions that cannot go back to the desktop.
    /// </summary>
    public enum RepairPartitionMenuType
    {
        ShowAllPartition,
        ShowRepairPartition,
        ShowUnableBackToDesktopPartitionList
    }
}
