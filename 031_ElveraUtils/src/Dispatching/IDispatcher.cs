using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace Elvera.Utils.Dispatching
{
    /// <summary>
    /// Queues work on the UI thread at a priority.
    /// </summary>
    public interface IDispatcher
    {
        /// <summary>
        /// Completes when the action ran; a cancelled token drops it if it has not started.
        /// </summary>
        Task InvokeAsync(Action action, DispatcherPriority priority = DispatcherPriority.Normal,
            CancellationToken cancellationToken = default);

        Task InvokeAsyncAwait(Action action, DispatcherPriority priority = DispatcherPriority.Normal);

        void InvokeAsyncBackground(Action action);

        void InvokeAsyncNoAwait(Action action, DispatcherPriority priority, CancellationToken cancellationToken);

        /// <summary>
        /// Runs the action on the UI thread and returns when it is done.
        /// </summary>
        void Invoke(Action action, DispatcherPriority priority, CancellationToken cancellationToken);
    }
}
