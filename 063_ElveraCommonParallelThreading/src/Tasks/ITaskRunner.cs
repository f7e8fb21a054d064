using System;
using System.Threading;
using System.Threading.Tasks;
using Elvera.Utils;

namespace Elvera.Common.Parallel.Tasks
{
    /// <summary>
    /// Runs background work and waits; injected so tests can control time.
    /// </summary>
    public interface ITaskRunner
    {
        Task Run(Action action);

        Task Run(Func<Task> action);

        /// <summary>
        /// A token that fires before the work starts keeps it from running.
        /// </summary>
        Task Run(Action action, CancellationToken cancellationToken);

        /// <summary>
        /// Elapsed once the time has passed, Cancelled when the token fires first; never throws on
        /// cancellation.
        /// </summary>
        Task<DelayResult> Delay(TimeSpan delay, CancellationToken cancellationToken = default);

        Task<DelayResult> Delay(int millisecondsDelay, CancellationToken cancellationToken = default);
    }
}
