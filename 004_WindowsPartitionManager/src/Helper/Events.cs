using System;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The program's view switches, for the views that follow them.
    /// </summary>
    public class Events
    {
        public static Events Instance { get; } = new Events();

        public event EventHandler<ViewSwitchInfo> ViewsSwitch;

        public void OnViewsSwitch(object sender, ViewSwitchInfo info)
        {
            ViewsSwitch?.Invoke(sender, info);
        }
    }
}
