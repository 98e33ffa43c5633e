/*
 * Holds a long time_t value beside an asctime string; the class never checks that the two agree.
 */
namespace WindowsPartitionManager.Models
{
    public class LocalTime
    {
        public long time_t
        {
            get;
            set;
        }

        public string asctime
        {
            get;
            set;
        }
    }
}
