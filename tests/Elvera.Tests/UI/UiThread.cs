using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Elvera.Utils.Dispatching;

namespace Elvera.Tests.UI
{
    /// <summary>
    /// The app's UI thread, as the program's dispatcher runs it (Mono's WPF dispatcher can't wait
    /// for work from another thread): dispatched work runs on a thread of its own, one item at a
    /// time, the higher priority first and in order within one. The test presses the app's controls
    /// on it, as the windows' bindings do.
    /// </summary>
    internal sealed class UiThread : IDispatcher, IDisposable
    {
        private readonly SortedDictionary<DispatcherPriority, Queue<Action>> _queues =
            new SortedDictionary<DispatcherPriority, Queue<Action>>(Comparer<DispatcherPriority>.Create((a, b) => b.CompareTo(a)));
        private readonly Thread _thread;
        private bool _stopped;

        public UiThread()
        {
            _thread = new Thread(Loop) { IsBackground = true, Name = "UI" };
            _thread.Start();
        }

        public Task InvokeAsync(Action action, DispatcherPriority priority = DispatcherPriority.Normal, CancellationToken cancellationToken = default)
        {
            var completion = new TaskCompletionSource<bool>();
            lock (_queues)
            {
                if (!_queues.TryGetValue(priority, out var queue))
                {
                    _queues[priority] = queue = new Queue<Action>();
                }

                queue.Enqueue(() =>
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
                });
                Monitor.Pulse(_queues);
            }

            return completion.Task;
        }

        public Task InvokeAsyncAwait(Action action, DispatcherPriority priority = DispatcherPriority.Normal) => InvokeAsync(action, priority);

        public void InvokeAsyncBackground(Action action) => _ = InvokeAsync(action, DispatcherPriority.Background);

        public void InvokeAsyncNoAwait(Action action, DispatcherPriority priority, CancellationToken cancellationToken) =>
            _ = InvokeAsync(action, priority, cancellationToken);

        public void Invoke(Action action, DispatcherPriority priority, CancellationToken cancellationToken)
        {
            if (Thread.CurrentThread == _thread)
            {
                action();
                return;
            }

            try
            {
                InvokeAsync(action, priority, cancellationToken).Wait();
            }
            catch (AggregateException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        /// <summary>
        /// Does what the user does in the app's windows: runs the action on the UI thread, then waits
        /// until the UI work that it queued ran too.
        /// </summary>
        public void Run(Action action)
        {
            Invoke(action, DispatcherPriority.Normal, CancellationToken.None);
            Invoke(() => { }, DispatcherPriority.SystemIdle, CancellationToken.None);
        }

        public T Run<T>(Func<T> action)
        {
            var result = default(T);
            Run(() => { result = action(); });
            return result;
        }

        private void Loop()
        {
            while (true)
            {
                Action next;
                lock (_queues)
                {
                    Queue<Action> queue;
                    while ((queue = _queues.Values.FirstOrDefault(waiting => waiting.Count > 0)) == null)
                    {
                        if (_stopped)
                        {
                            return;
                        }

                        Monitor.Wait(_queues);
                    }

                    next = queue.Dequeue();
                }

                next();
            }
        }

        /// <summary>
        /// Runs what is queued, then ends the thread.
        /// </summary>
        public void Dispose()
        {
            lock (_queues)
            {
                _stopped = true;
                Monitor.Pulse(_queues);
            }

            _thread.Join();
        }
    }
}
