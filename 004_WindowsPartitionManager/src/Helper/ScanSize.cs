/*
 * Wraps a single double, Total_read_size, with a plain getter and setter.
 */
namespace WindowsPartitionManager.Helper
{
    public class ScanSize
    {
        double _total_read_size;

        public double Total_read_size
        {
            get
            {
                return _total_read_size;
            }
            set
            {
                _total_read_size = value;
            }
        }
    }
}
