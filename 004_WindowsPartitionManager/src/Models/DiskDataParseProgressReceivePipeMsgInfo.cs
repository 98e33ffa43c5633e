/*
 * A progress report for one disk: Start and End positions, an erase size and the disk's total
 * size, all as longs.
 */
namespace WindowsPartitionManager.Models
{

    /// <summary>
    /// DiskDataParseProgressReceivePipeMsgInfo
    /// </summary>
    public class DiskDataParseProgressReceivePipeMsgInfo
    {
        public string Disk { get; set; }

        public long Start { get; set; }
        public long End { get; set; }
        public long Erase_size { get; set; }
        public long Total_disk_size { get; set; }
    }
}
