/*
 * Two independent flags, Available and Enabled, both false until set; the class does not tie
 * Enabled to Available.
 */
namespace WindowsPartitionManager.Models
{
    public class SmartSupportInfo
    {
        public bool Available
        {
            get;
            set;
        }

        public bool Enabled
        {
            get;
            set;
        }
    }
}
