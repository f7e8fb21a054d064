using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace Elvera.Utils.Dispatching
{
    /// <summary>
    /// The UI thread's dispatcher behind IDispatcher.
    /// </summary>
    public sealed class DispatcherWrapper : IDispatcher
    {
        private readonly Dispatcher _dispatcher;

        public DispatcherWrapper(Dispatcher dispatcher)
        {
            _dispatcher = dispatcher;
        }

        public Task InvokeAsync(Action action, DispatcherPriority priority = DispatcherPriority.Normal,
            CancellationToken cancellationToken = default)
        {
            var completion = new TaskCompletionSource<bool>();
            _dispatcher.BeginInvoke(priority, new Action(() =>
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    completion.TrySetCanceled();
                    return;
                }

                try
                {
                    action();
                    completion.TrySetResult(true);
                }
                catch (Exception e)
                {
                    completion.TrySetException(e);
                }
            }));
            return completion.Task;
        }

        public Task InvokeAsyncAwait(Action action, DispatcherPriority priority = DispatcherPriority.Normal) =>
            InvokeAsync(action, priority);

        public void InvokeAsyncBackground(Action action) => _ = InvokeAsync(action, DispatcherPriority.Background);

        public void InvokeAsyncNoAwait(Action action, DispatcherPriority priority, CancellationToken cancellationToken) =>
            _ = InvokeAsync(action, priority, cancellationToken);

        public void Invoke(Action action, DispatcherPriority priority, CancellationToken cancellationToken)
        {
            if (_dispatcher.CheckAccess())
            {
                action();
                return;
            }

            _dispatcher.Invoke(action, priority);
        }
    }
}
