/*
 * Pairs a raw integer flags value with one independently set boolean.
 */
namespace WindowsPartitionManager.Models
{
    public class AtaSelectiveSelfTestFlags
    {
        public int Value { get; set; }
        public bool Remainder_scan_enabled { get; set; }
    }
}
