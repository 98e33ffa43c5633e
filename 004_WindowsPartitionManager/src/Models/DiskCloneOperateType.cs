namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// How far a disk clone has gone, or which kind of clone is running.
    /// </summary>
    public enum DiskCloneOperateType
    {
        NotStart,
        DISK_TO_DISK,
        OS_TO_DISK,
        Cloning,
        InError
    }
}
