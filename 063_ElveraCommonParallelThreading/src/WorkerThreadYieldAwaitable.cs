/*
 * Lets code await a worker thread to yield: the continuation is always posted back to that thread
 * at a chosen priority instead of running inline. The awaitable stores thread and priority and
 * hands out a new awaiter per await, whose two completion methods share one queuing path.
 */
using System;
using System.Runtime.CompilerServices;
using Elvera.Common.Parallel.Tasks;

namespace Elvera.Common.Parallel.Threading
{
    public class WorkerThreadYieldAwaitable : IThreadAwaitable
    {
        private readonly IPriorityThread thread;
        private readonly Priority priority;

        public WorkerThreadYieldAwaitable(IPriorityThread thread, Priority priority = Priority.Regular)
        {
            this.thread = thread;
            this.priority = priority;
        }

        public virtual IAwaiter GetAwaiter() => new WorkerThreadYieldAwaiter(this.thread, this.priority);
    }

    public readonly struct WorkerThreadYieldAwaiter : IAwaiter, ICriticalNotifyCompletion, INotifyCompletion
    {
        private readonly IPriorityThread thread;
        private readonly Priority priority;

        public WorkerThreadYieldAwaiter(IPriorityThread thread, Priority priority)
        {
            this.thread = thread;
            this.priority = priority;
        }

        /// <summary>
        /// Never complete, so an await on this always suspends, even when already running on the
        /// worker thread.
        /// </summary>
        public bool IsCompleted => false;

        public void OnCompleted(Action continuation) => QueueContinuation(continuation, this.thread, this.priority);

        public void UnsafeOnCompleted(Action continuation) => QueueContinuation(continuation, this.thread, this.priority);

        public void GetResult()
        {
        }

        private static void QueueContinuation(Action continuation, IPriorityThread thread, Priority priority)
        {
            // A null continuation is rejected here instead of failing later on the worker thread.
            if (continuation == null)
            {
                throw new ArgumentNullException(nameof(continuation));
            }

            thread.Post(() => RunAction(continuation), priority);
        }

        private static void RunAction(Action state) => state();
    }
}
