using System;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Models.DiskHealthTestHistoryDatas;

namespace WindowsPartitionManager.Services.DiskHealthWindowsShowStates
{
    /// <summary>
    /// Which view the disk health window shows: the test or its history.
    /// </summary>
    public class DiskHealthWindowManagerService
    {
        public static DiskHealthWindowManagerService Instance { get; } = new DiskHealthWindowManagerService();

        public DiskHealthWindowType CurrentWindowType { get; private set; }

        /// <summary>
        /// Raised with the view to show each time the view is set.
        /// </summary>
        public event EventHandler<DiskHealthWindowType> WindowChanged;

        public void ChangeWindow(DiskHealthWindowType windowType)
        {
            CurrentWindowType = windowType;
            WindowChanged?.Invoke(this, windowType);
        }

        /// <summary>
        /// A failure while the history is shown returns to the test view; any other message shows
        /// the current view again.
        /// </summary>
        public void HandleWindowsShowTypeMessage(MsgType msgType)
        {
            ChangeWindow(msgType == MsgType.Error ? DiskHealthWindowType.DiskHealthTestMain : CurrentWindowType);
        }
    }
}
