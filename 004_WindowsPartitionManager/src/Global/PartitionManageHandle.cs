using System;
using System.Threading.Tasks;
using WindowsPartitionManager.Helper;

namespace WindowsPartitionManager.Global
{
    /// <summary>
    /// The disk data the partition manager holds; after a task it is read again.
    /// </summary>
    public class PartitionManageHandle
    {
        public void ClearData()
        {
            Task.Run(() => HardwareHelper.RefreshHardware());
        }

        /// <summary>
        /// Reads the disks again once the system has settled after the task.
        /// </summary>
        public void DelayClearData()
        {
            Task.Delay(TimeSpan.FromSeconds(5)).ContinueWith(t => HardwareHelper.RefreshHardware());
        }
    }
}
