/*
 * Plain data holder pairing a log revision with an entry count.
 */
namespace WindowsPartitionManager.Models
{
    public class AtaLogSummary
    {
        public int Revision { get; set; }
        public int Count { get; set; }
    }
}
