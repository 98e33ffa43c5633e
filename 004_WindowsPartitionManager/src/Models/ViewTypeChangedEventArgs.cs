using System;

namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The view a screen has switched to.
    /// </summary>
    public class ViewTypeChangedEventArgs : EventArgs
    {
        public ViewTypeChangedEventArgs(RepairLostViewType viewType)
        {
            ViewType = viewType;
        }

        public RepairLostViewType ViewType { get; }
    }
}
