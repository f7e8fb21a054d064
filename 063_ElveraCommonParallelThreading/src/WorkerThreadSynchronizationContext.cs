/*
 * Routes synchronization-context callbacks onto one worker thread, binding each callback's state
 * into a closure before handing it over.
 */
using System.Threading;

namespace Elvera.Common.Parallel.Threading
{
    public sealed class WorkerThreadSynchronizationContext : SynchronizationContext
    {
        private readonly IThread workerThread;

        public WorkerThreadSynchronizationContext(IThread workerThread) =>
            this.workerThread = workerThread;

        public override void Post(SendOrPostCallback callback, object state) =>
            this.workerThread.Post(() => callback(state));

        /// <summary>
        /// Send needs the worker thread to also be an ISyncThread; otherwise this cast throws
        /// InvalidCastException.
        /// </summary>
        public override void Send(SendOrPostCallback callback, object state) =>
            ((ISyncThread)this.workerThread).ExecuteSync(() => callback(state));
    }
}
