using System.Runtime.InteropServices;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Write progress from DDiscFormat2DataEvents.Update.
    /// </summary>
    public delegate void DiscFormat2Data_EventsHandler([In][MarshalAs(UnmanagedType.IDispatch)] object sender, [In][MarshalAs(UnmanagedType.IDispatch)] object progress);
}
