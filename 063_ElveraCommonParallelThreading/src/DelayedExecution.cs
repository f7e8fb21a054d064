using System;
using System.Threading;
using System.Threading.Tasks;
using Elvera.Common.Parallel.Tasks;
using Elvera.Utils;

namespace Elvera.Common.Parallel
{
    /// <summary>
    /// Runs one action after a delay. Scheduling again, or CancelScheduled, drops the action still
    /// waiting, so only the latest one runs.
    /// </summary>
    public sealed class DelayedExecution
    {
        private readonly ITaskRunner _taskRunner;
        private readonly object _lock = new object();
        private CancellationTokenSource _pending;

        public DelayedExecution(ITaskRunner taskRunner)
        {
            _taskRunner = taskRunner;
        }

        /// <summary>
        /// Completes once the action ran, or at once when it was dropped.
        /// </summary>
        public async Task ScheduleExecution(Action action, int delayMilliseconds)
        {
            var cancellation = new CancellationTokenSource();
            lock (_lock)
            {
                _pending?.Cancel();
                _pending = cancellation;
            }

            var result = await _taskRunner.Delay(delayMilliseconds, cancellation.Token).ConfigureAwait(false);
            lock (_lock)
            {
                if (result != DelayResult.Elapsed || cancellation.IsCancellationRequested)
                {
                    return;
                }

                _pending = null;
            }

            action();
        }

        public void CancelScheduled()
        {
            lock (_lock)
            {
                _pending?.Cancel();
                _pending = null;
            }
        }
    }
}
