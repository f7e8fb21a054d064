/*
 * Coalesces bursts of Schedule calls into one Event, raised on a thread-pool timer once the
 * interval passes without another call. Flush, which is also the timer callback, raises Event at
 * once, while Cancel drops the pending batch silently.
 */
using System;
using System.Threading;
using Elvera.Common.Logging;

namespace Elvera.Utils
{
    public sealed class EventBatcher : Disposable.DisposableBase
    {
        private readonly TimeSpan _batchingInterval;
        private readonly Timer _timer;
        private bool _isScheduled;
        private readonly object _lock = new object();

        public EventBatcher(TimeSpan batchingInterval)
        {
            _batchingInterval = batchingInterval;
            _timer = new Timer(_ => Flush());
            DisposeBag.Add(_timer);
        }

        public event Action Scheduled;
        public event Action Event;

        public void Schedule()
        {
            if (!VerifyNotDisposed())
                return;

            bool shouldInvoke;
            lock (_lock)
            {
                // Scheduled fires only on the first call since the last Flush or Cancel.
                shouldInvoke = _isScheduled;

                _isScheduled = true;
                // Each call restarts the one-shot countdown, and a negative interval clamps to 0
                // and fires at once.
                _timer.Change((long)Math.Max(0, _batchingInterval.TotalMilliseconds), Timeout.Infinite);
            }

            if (!shouldInvoke)
                Scheduled?.Invoke();
        }

        public void Cancel()
        {
            if (!VerifyNotDisposed())
                return;

            lock (_lock)
            {
                _isScheduled = false; 
                _timer.Change(Timeout.Infinite, Timeout.Infinite); 
            }
        }

        public void Flush()
        {
            if (!VerifyNotDisposed())
                return;

            lock (_lock)
            {
                _isScheduled = false; 
                _timer.Change(Timeout.Infinite, Timeout.Infinite);
            }

            // Event is raised outside the lock, even if nothing was scheduled.
            Event?.Invoke();
        }

        private bool VerifyNotDisposed()
        {
            _logger.Assert(!IsDisposed, "object disposed");
            // After disposal, each public method logs an assertion and returns without doing
            // anything.
            return !IsDisposed;
        }
        
        private static readonly ILogger _logger = LoggingManager.GetLogger<EventBatcher> ();
    }
}
