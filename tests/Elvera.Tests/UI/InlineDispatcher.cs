using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Elvera.Utils.Dispatching;

namespace Elvera.Tests.UI
{
    /// <summary>
    /// Runs dispatched work at once, on the caller's thread.
    /// </summary>
    internal sealed class InlineDispatcher : IDispatcher
    {
        public Task InvokeAsync(Action action, DispatcherPriority priority = DispatcherPriority.Normal, CancellationToken cancellationToken = default)
        {
            action();
            return Task.CompletedTask;
        }

        public Task InvokeAsyncAwait(Action action, DispatcherPriority priority = DispatcherPriority.Normal) => InvokeAsync(action);

        public void InvokeAsyncBackground(Action action) => action();

        public void InvokeAsyncNoAwait(Action action, DispatcherPriority priority, CancellationToken cancellationToken) => action();

        public void Invoke(Action action, DispatcherPriority priority, CancellationToken cancellationToken) => action();
    }
}
