// Stand-in for the outside library TS.Common: its usage-tracking timers (analytics). Nothing is
// tracked or sent here.
namespace TS.Common
{
    public static class DispatcherTimerHelper
    {
        public static UsageTimer InvokeArchive { get; } = new UsageTimer();

        public static UsageTimer TrackingSpaceOperation { get; } = new UsageTimer();
    }

    public class UsageTimer
    {
        public void UIClicked()
        {
        }
    }
}
