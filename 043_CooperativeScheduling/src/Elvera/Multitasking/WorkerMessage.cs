using System;
using System.Reactive.Concurrency;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace Elvera.Multitasking
{
    /// <summary>
    /// A message of the scheduler's work processor: Process runs one piece of work on a scheduler
    /// and replies with its result; Shutdown ends the processor.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract class WorkerMessage
    {
        public static WorkerMessage NewProcess(IScheduler item1, FSharpFunc<Unit, object> item2, FSharpAsyncReplyChannel<WorkExecutionResult> item3)
        {
            return new Process(item1, item2, item3);
        }

        public static WorkerMessage NewShutdown(FSharpAsyncReplyChannel<Unit> item)
        {
            return new Shutdown(item);
        }

        [Serializable]
        public sealed class Process : WorkerMessage
        {
            internal readonly IScheduler item1;
            internal readonly FSharpFunc<Unit, object> item2;
            internal readonly FSharpAsyncReplyChannel<WorkExecutionResult> item3;

            internal Process(IScheduler item1, FSharpFunc<Unit, object> item2, FSharpAsyncReplyChannel<WorkExecutionResult> item3)
            {
                this.item1 = item1;
                this.item2 = item2;
                this.item3 = item3;
            }
        }

        [Serializable]
        public sealed class Shutdown : WorkerMessage
        {
            internal readonly FSharpAsyncReplyChannel<Unit> item;

            internal Shutdown(FSharpAsyncReplyChannel<Unit> item)
            {
                this.item = item;
            }
        }
    }
}
