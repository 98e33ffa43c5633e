/*
 * Holds one long Hours count, settable to any value without range checks.
 */
namespace WindowsPartitionManager.Models
{
    public class PowerOnTime
    {
        public long Hours
        {
            get;
            set;
        }
    }
}
