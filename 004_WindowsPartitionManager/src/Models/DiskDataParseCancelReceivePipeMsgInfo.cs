/*
 * Holds a disk string and a boolean result as a plain settable pair with no validation; an unset
 * Disk reads null and an unset Result reads false.
 */
namespace WindowsPartitionManager.Models
{
    public class DiskDataParseCancelReceivePipeMsgInfo
    {
        private string disk;
        private bool result;

        public string Disk
        {
            get
            {
                return this.disk;
            }
            set
            {
                this.disk = value;
            }
        }

        public bool Result
        {
            get
            {
                return this.result;
            }
            set
            {
                this.result = value;
            }
        }
    }
}
