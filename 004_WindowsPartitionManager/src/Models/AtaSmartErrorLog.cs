/*
 * Wraps one AtaLogSummary as the only content of the error log model.
 */
namespace WindowsPartitionManager.Models
{
    public class AtaSmartErrorLog
    {
        public AtaLogSummary Summary { get; set; }
    }
}
