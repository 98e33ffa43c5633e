/*
 * Wraps a single integer Value; any int is accepted, including zero and negatives.
 */
namespace WindowsPartitionManager.Models
{
    public class NvmeSmartStatusInfo
    {
        public int Value
        {
            get;
            set;
        }
    }
}
