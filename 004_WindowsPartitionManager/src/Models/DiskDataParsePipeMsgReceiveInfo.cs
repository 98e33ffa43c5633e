/*
 * Groups ParseDiskInfo entries into two lists, Success and Fail, each null until a caller assigns
 * one.
 */
using System.Collections.Generic;

namespace WindowsPartitionManager.Models
{
    public class DiskDataParsePipeMsgReceiveInfo
    {
        private List<ParseDiskInfo> success;
        private List<ParseDiskInfo> fail;

        public List<ParseDiskInfo> Success
        {
            get
            {
                return this.success;
            }
            // Stores the caller's list reference, so later changes to that list show through
            // Success.
            set
            {
                this.success = value;
            }
        }

        public List<ParseDiskInfo> Fail
        {
            get
            {
                return this.fail;
            }
            set
            {
                this.fail = value;
            }
        }
    }
}
