namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The partition table of a disk's master boot record, entry by entry.
    /// </summary>
    public class MbrDiskHeadInfo
    {
        public MbrPartitionEntry[] partition { get; set; } = new MbrPartitionEntry[5];
    }

    /// <summary>
    /// One entry of the MBR partition table.
    /// </summary>
    public struct MbrPartitionEntry
    {
        public byte ActiveFlag { get; set; }

        public byte PartitionType { get; set; }

        /// <summary>
        /// The size of the partition in MiB.
        /// </summary>
        public uint LBASize { get; set; }
    }
}
