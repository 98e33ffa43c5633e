namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The restore the data-rescue tool runs.
    /// </summary>
    public enum SPMFilteEnum
    {
        无分区状态系统还原
    }
}
