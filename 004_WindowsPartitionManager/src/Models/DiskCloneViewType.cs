namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The view a disk-clone page shows: the clone kind chosen, the source list, progress or an
    /// error.
    /// </summary>
    public enum DiskCloneViewType
    {
        Clone,
        ProSourceList,
        DISK_TO_DISK,
        OS_TO_DISK,
        ProgressCloning,
        ProgressSuccess,
        CloneFail,
        CloneDiskError
    }
}
