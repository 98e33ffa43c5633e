/*
 * Carries a disk string with a Start and End pair of long values. The setters store values as
 * given, so nothing keeps Start at or below End.
 */
namespace WindowsPartitionManager.Models
{
    public class DiskDataParseFailedReceivePipeMsgInfo
    {
        private string disk;
        /// <summary>
        /// Both bounds default to 0 when never assigned, which looks the same as an explicit zero.
        /// </summary>
        private long start;
        private long end;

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

        public long Start
        {
            get
            {
                return this.start;
            }
            set
            {
                this.start = value;
            }
        }

        public long End
        {
            get
            {
                return this.end;
            }
            set
            {
                this.end = value;
            }
        }
    }
}
