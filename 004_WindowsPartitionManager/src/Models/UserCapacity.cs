/*
 * Holds a Blocks count and a Bytes size as separate longs; neither is computed from the other.
 */
namespace WindowsPartitionManager.Models
{
    public class UserCapacity
    {
        public long Blocks
        {
            get;
            set;
        }

        public long Bytes
        {
            get;
            set;
        }
    }
}
