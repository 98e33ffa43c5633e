/*
 * Describes one selective self-test span as long LBA bounds plus a status.
 */
namespace WindowsPartitionManager.Models
{
    public class AtaSelectiveSelfTestItem
    {
        public long Lba_min { get; set; }
        public long Lba_max { get; set; }
        public SmartStatusDetail Status { get; set; }
    }
}
