using System;
using System.Threading;
using System.Threading.Tasks;
using Elvera.Utils;

namespace Elvera.Common.Parallel.Tasks
{
    /// <summary>
    /// ITaskRunner over the thread pool.
    /// </summary>
    public sealed class TaskRunner : ITaskRunner
    {
        public Task Run(Action action) => Task.Run(action);

        public Task Run(Func<Task> action) => Task.Run(action);

        public Task Run(Action action, CancellationToken cancellationToken) => Task.Run(action, cancellationToken);

        public Task<DelayResult> Delay(TimeSpan delay, CancellationToken cancellationToken = default) =>
            TaskUtils.Delay(delay, cancellationToken);

        public Task<DelayResult> Delay(int millisecondsDelay, CancellationToken cancellationToken = default) =>
            Delay(TimeSpan.FromMilliseconds(millisecondsDelay), cancellationToken);
    }
}
