/*
 * Debounces an action: each Signal starts a delay through the task runner, and a later Signal
 * cancels any pending delay, so the action runs after the interval passes without another signal.
 */
using System;
using System.Threading;
using Elvera.Common.Parallel.Tasks;

namespace Elvera.Utils {
    public class DelayedInvokeThrottler : IDisposable {
        private readonly TimeSpan _maxInterval;
        private readonly Action _action;
        private readonly ITaskRunner _taskRunner;
        
        private CancellationTokenSource _cts;
        private bool _isWaiting;

        public DelayedInvokeThrottler(TimeSpan maxInterval, Action action, ITaskRunner taskRunner) {
            _maxInterval = maxInterval;
            _action = action;
            _taskRunner = taskRunner;

            _cts = new CancellationTokenSource();
        }

        public void Signal() {
            // Only a pending delay needs cancelling, and the replacement source gives the new
            // delay an uncancelled token.
            if (_isWaiting) {
                _cts.Cancel();
                _cts.Dispose();
                _cts = new CancellationTokenSource();
            }
            _isWaiting = true;
            // Not awaited, so Signal returns at once.
            StartDelayedInvoke().DontAwait();
        }

        public void Dispose() {
            _cts?.Cancel();
            _cts?.Dispose();
        }

        private async System.Threading.Tasks.Task StartDelayedInvoke() {
            DelayResult result = await _taskRunner.Delay(_maxInterval, _cts.Token);
            // Only an Elapsed result clears the flag and runs the action.
            if (result == DelayResult.Elapsed) {
                _isWaiting = false;
                _action();
            }
        }
    }
}
