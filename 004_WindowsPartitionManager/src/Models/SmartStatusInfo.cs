/*
 * Combines a Passed flag, false by default, with an Nvme object that stays null unless assigned.
 */
namespace WindowsPartitionManager.Models
{
    public class SmartStatusInfo
    {
        public bool Passed
        {
            get;
            set;
        }

        public NvmeSmartStatusInfo Nvme
        {
            get;
            set;
        }
    }
}
