/*
 * Pairs two InterfaceSpeedValue objects, Max and Current, both null until a caller assigns them.
 */
namespace WindowsPartitionManager.Models
{
    public class InterfaceSpeedInfo
    {
        public InterfaceSpeedValue Max
        {
            get;
            set;
        }

        public InterfaceSpeedValue Current
        {
            get;
            set;
        }
    }
}
