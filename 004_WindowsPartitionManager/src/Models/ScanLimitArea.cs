namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The bytes of a disk a scan looks at.
    /// </summary>
    public class ScanLimitArea
    {
        public long StartOffset { get; set; }

        public long Length { get; set; }

        /// <summary>
        /// The disk's usable space.
        /// </summary>
        public static ScanLimitArea FromDiskInfo(DiskInfo disk)
        {
            return new ScanLimitArea { StartOffset = disk.Usable_start_offset, Length = disk.Usable_end_offset - disk.Usable_start_offset };
        }
    }
}
