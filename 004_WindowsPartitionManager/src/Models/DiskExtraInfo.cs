namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Settings of a disk that only the partition manager keeps.
    /// </summary>
    public class DiskExtraInfo
    {
        /// <summary>
        /// Whether data collection may leave partitions unaligned.
        /// </summary>
        public bool EnableNoDataAlignmentfordataCollection { get; set; } = true;
    }
}
