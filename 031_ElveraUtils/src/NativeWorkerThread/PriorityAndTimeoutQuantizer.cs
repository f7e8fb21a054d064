/*
 * Lets a long-running worker-thread task give up its thread at checkpoints: it yields when tasks
 * of equal or higher priority are queued or the time budget is spent.
 */
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Elvera.Common.Parallel.Tasks;
using Elvera.Common.Parallel.Threading;

namespace Elvera.Utils.NativeWorkerThread
{
    internal sealed class PriorityAndTimeoutQuantizer : WorkerThreadQuantizer
    {
        private readonly Priority _priority;
        private readonly int _timeoutMs;
        /// <summary>
        /// Started at construction and never restarted here, so once the timeout passes every later
        /// call yields.
        /// </summary>
        private readonly Stopwatch _stopwatch;

        internal PriorityAndTimeoutQuantizer(IWorkerThread workerThread, CancellationToken? cancellationToken, int timeoutMs, Priority priority = Priority.Regular) : base(workerThread, cancellationToken)
        {
            _timeoutMs = timeoutMs;
            _priority = priority;
            _stopwatch = new Stopwatch();
            _stopwatch.Start();
        }

        public override async Task YieldAndThrowIfCancellationRequested()
        {
            _cancellationToken?.ThrowIfCancellationRequested();
            // With timeoutMs 50, a call at 60 ms yields even if no other task is waiting.
            if (_workerThread.HasHigherOrSamePriorityTasks(_priority) || _stopwatch.ElapsedMilliseconds >= _timeoutMs)
            {
                await new WorkerThreadYieldAwaitable(_workerThread, _priority);
                // Cancellation may arrive while suspended, so it is checked again after resuming.
                _cancellationToken?.ThrowIfCancellationRequested();
                CheckThreadAffinity();
            }
        }
    }
}
