using System;
using System.Threading;

namespace WindowsPartitionManager.ViewModels
{
    public class Debouncer : IDisposable
    {
        private readonly TimeSpan _interval;
        private Timer _timer;

        private long _resetPending = 0;

        public Debouncer(TimeSpan interval)
        {
            _interval = interval;
        }

        public void Debounce(Action action)
        {
            // Only the first call of a burst creates a timer; later calls find the flag set and
            // just push the due time back, so the action kept is the first one passed.
            if (Interlocked.CompareExchange(ref _resetPending, 1, 0) == 1)
            {
                _timer?.Change(_interval, Timeout.InfiniteTimeSpan);
                return;
            }

            Timer timer = null;
            timer = new Timer(e =>
                {
                    // The flag is cleared before the action runs, so calls made while it
                    // runs schedule a new run on a timer of their own.
                    Interlocked.Exchange(ref _resetPending, 0);
                    action();
                    Interlocked.CompareExchange(ref _timer, null, timer);
                    timer.Dispose();
                }, null, _interval, Timeout.InfiniteTimeSpan);
            _timer = timer;
        }

        public void Dispose() { _timer?.Dispose(); }
    }
}
