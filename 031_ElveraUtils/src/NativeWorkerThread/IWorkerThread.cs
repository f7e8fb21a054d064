using System;
using Elvera.Common.Parallel.Tasks;
using Elvera.Common.Parallel.Threading;
using Elvera.Desktop.Features;

namespace Elvera.Utils.NativeWorkerThread
{
    /// <summary>
    /// A dedicated thread with its own queue: Critical work runs before Regular work, and work of
    /// one priority runs in the order posted.
    /// </summary>
    public interface IWorkerThread : IPriorityThread, ISyncThread, IDisposable
    {
        string Name { get; }

        /// <summary>
        /// True when called from this worker's own thread.
        /// </summary>
        bool IsCurrentThread { get; }

        /// <summary>
        /// True while work of this priority or a higher one waits in the queue.
        /// </summary>
        bool HasHigherOrSamePriorityTasks(Priority priority);

        void SetFeatureAvailabilityProvider(IFeatureAvailabilityProvider featureAvailabilityProvider);

        /// <summary>
        /// Work that throws is logged and handed to this reporter; the thread keeps running.
        /// </summary>
        void SetReporter(IWorkerThreadReporter reporter);
    }

    /// <summary>
    /// A worker whose queue is its thread's message queue, as window hooks need.
    /// </summary>
    public interface IMessageQueueWorkerThread : IWorkerThread
    {
    }

    public interface IWorkerThreadReporter
    {
        void ReportFailure(string workerThreadName, Exception exception);
    }
}
