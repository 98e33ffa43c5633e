/*
 * Supported is a plain bool defaulting to false, while Deterministic and Zeroed are nullable, so
 * their null stays distinct from false.
 */
namespace WindowsPartitionManager.Models
{
    public class TrimInfo
    {
        public bool Supported
        {
            get;
            set;
        }

        public bool? Deterministic
        {
            get;
            set;
        }

        public bool? Zeroed
        {
            get;
            set;
        }
    }
}
