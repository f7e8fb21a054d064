using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;
using Elvera.Common.Logging;
using Elvera.Common.Parallel.Tasks;
using Elvera.Common.Parallel.Threading;
using Elvera.Desktop.Features;

namespace Elvera.Utils.NativeWorkerThread
{
    /// <summary>
    /// A named background thread that runs posted work one item at a time. Async work posted here
    /// resumes here, since the thread's synchronization context posts back to it. Disposing lets
    /// the queued work finish, then ends the thread.
    /// </summary>
    public sealed class WorkerThread : IMessageQueueWorkerThread
    {
        private static readonly ILogger _logger = LoggingManager.GetLogger<WorkerThread>();

        private readonly object _lock = new object();
        private readonly Queue<Action> _criticalQueue = new Queue<Action>();
        private readonly Queue<Action> _regularQueue = new Queue<Action>();
        private readonly Thread _thread;
        private bool _disposed;
        private IWorkerThreadReporter _reporter;
        private IFeatureAvailabilityProvider _featureAvailabilityProvider;

        public WorkerThread(string name, ApartmentState apartmentState)
        {
            Name = name;
            _thread = new Thread(Run) { Name = name, IsBackground = true };
            _thread.SetApartmentState(apartmentState);
            _thread.Start();
        }

        public string Name { get; }

        public bool IsCurrentThread => Thread.CurrentThread == _thread;

        public void SetFeatureAvailabilityProvider(IFeatureAvailabilityProvider featureAvailabilityProvider) =>
            _featureAvailabilityProvider = featureAvailabilityProvider;

        public void SetReporter(IWorkerThreadReporter reporter) => _reporter = reporter;

        public void Post(Action action) => Post(action, Priority.Regular);

        public void Post(Action action, Priority priority)
        {
            lock (_lock)
            {
                if (_disposed)
                {
                    throw new ObjectDisposedException(Name);
                }

                (priority == Priority.Critical ? _criticalQueue : _regularQueue).Enqueue(action);
                Monitor.Pulse(_lock);
            }
        }

        public bool HasHigherOrSamePriorityTasks(Priority priority)
        {
            lock (_lock)
            {
                return _criticalQueue.Count > 0 || (priority == Priority.Regular && _regularQueue.Count > 0);
            }
        }

        public void ExecuteSync(Action action) => ExecuteSync(() =>
        {
            action();
            return true;
        });

        /// <summary>
        /// On the worker itself the work runs at once; from another thread it is queued as
        /// Critical and the caller waits for it.
        /// </summary>
        public T ExecuteSync<T>(Func<T> func)
        {
            if (IsCurrentThread)
            {
                return func();
            }

            var result = default(T);
            ExceptionDispatchInfo failure = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try
                    {
                        result = func();
                    }
                    catch (Exception e)
                    {
                        failure = ExceptionDispatchInfo.Capture(e);
                    }
                    finally
                    {
                        done.Set();
                    }
                }, Priority.Critical);
                done.Wait();
            }

            failure?.Throw();
            return result;
        }

        public void Dispose()
        {
            lock (_lock)
            {
                _disposed = true;
                Monitor.Pulse(_lock);
            }
        }

        private void Run()
        {
            SynchronizationContext.SetSynchronizationContext(new WorkerThreadSynchronizationContext(this));
            while (TryTake(out var action))
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    _logger.Error(e, "Work on worker thread {0} failed", Name);
                    _reporter?.ReportFailure(Name, e);
                }
            }
        }

        private bool TryTake(out Action action)
        {
            lock (_lock)
            {
                while (_criticalQueue.Count == 0 && _regularQueue.Count == 0)
                {
                    if (_disposed)
                    {
                        action = null;
                        return false;
                    }

                    Monitor.Wait(_lock);
                }

                action = _criticalQueue.Count > 0 ? _criticalQueue.Dequeue() : _regularQueue.Dequeue();
                return true;
            }
        }
    }
}
