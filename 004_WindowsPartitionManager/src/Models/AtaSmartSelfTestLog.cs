/*
 * Exposes the standard self-test log's summary as its single property.
 */
namespace WindowsPartitionManager.Models
{
    public class AtaSmartSelfTestLog
    {
        public AtaLogSummary Standard { get; set; }
    }
}
