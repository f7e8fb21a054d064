using System;
using System.Threading;
using System.Threading.Tasks;

namespace Elvera.Utils.NativeWorkerThread
{
    /// <summary>
    /// Lets long work on a worker thread give way at safe points, so other queued work can run.
    /// </summary>
    internal abstract class WorkerThreadQuantizer
    {
        protected readonly IWorkerThread _workerThread;
        protected readonly CancellationToken? _cancellationToken;

        protected WorkerThreadQuantizer(IWorkerThread workerThread, CancellationToken? cancellationToken)
        {
            _workerThread = workerThread;
            _cancellationToken = cancellationToken;
        }

        public abstract Task YieldAndThrowIfCancellationRequested();

        /// <summary>
        /// Work resumed after a yield must be back on the worker's thread.
        /// </summary>
        protected void CheckThreadAffinity()
        {
            if (!_workerThread.IsCurrentThread)
            {
                throw new InvalidOperationException($"Resumed off the worker thread {_workerThread.Name}");
            }
        }
    }
}
