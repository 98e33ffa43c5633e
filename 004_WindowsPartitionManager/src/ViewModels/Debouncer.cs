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

            _timer = new Timer(e =>
                {
                    action();
                    // The flag is cleared only after the action returns, so calls made while it
                    // runs restart this timer rather than schedule a new run.
                    Interlocked.Exchange(ref _resetPending, 0);
                    _timer.Dispose();
                    _timer = null;
                }, null, _interval, Timeout.InfiniteTimeSpan);
        }

        public void Dispose() { _timer?.Dispose(); }
    }
}
