/*
 * Builds the F# asynchronous workflows behind CooperativeCOMScheduler out of small function
 * objects, each holding the values that one step needs. A single mailbox loop takes WorkerMessage
 * items one at a time. For each one it runs the work on the message's IScheduler, answers through
 * a reply channel with success or error, pauses 15 ms and receives again, until a Shutdown message
 * ends it. Callers post work with a timed request that turns the reply back into a value or
 * rethrows the error. Jobs given as sequences of steps are cut into time slices that are
 * dispatched one after another. A cancellable periodic loop runs a job list round after round with
 * a 300 ms pause, and the periodicJobsCt field records whether that loop is active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reactive.Concurrency;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Elvera.Multitasking;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Unit = Microsoft.FSharp.Core.Unit;
using ReactiveUnit = System.Reactive.Unit;
using DelayedSchedulerJob = System.Tuple<Elvera.Multitasking.ScheduleMode, System.Func<System.Collections.Generic.IEnumerable<System.Reactive.Unit>>>;
using SchedulerJob = System.Tuple<System.Reactive.Concurrency.IScheduler, Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, System.Collections.Generic.IEnumerable<System.Reactive.Unit>>>;

namespace CooperativeScheduling
{
    internal static class SchedulerWorkflows
    {
        /// <summary>
        /// Error path for one Process message. The failure is logged and sent back as
        /// WorkExecutionResult.Error on the caller's channel, so the waiting poster resumes and
        /// rethrows instead of waiting forever. The returned empty workflow lets the mailbox loop
        /// carry on to its pause and next receive.
        /// </summary>
        internal static FSharpAsync<Unit> HandleTaskError(
            CooperativeCOMScheduler @this,
            FSharpAsyncReplyChannel<WorkExecutionResult> chan,
            Exception error)
        {
            CooperativeCOMScheduler scheduler = @this;
            scheduler.log.DebugException("failed executing a task", error);
            // The reply has to be sent here because the success reply in ReplyWithSuccess is
            // skipped once the scheduled task has failed.
            chan.Reply(WorkExecutionResult.NewError(error));
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
        }

        /// <summary>
        /// One pass of the worker loop, wrapped in Delay so that nothing runs until the workflow is
        /// started. A pass receives one message and handles it; after a Process message it comes
        /// back here through ReceiveDelayLoop and WorkProcessorLoop. The unit argument is not used.
        /// </summary>
        internal static FSharpAsync<Unit> RunWorkProcessor(
            CooperativeCOMScheduler @this,
            FSharpMailboxProcessor<WorkerMessage> mailbox, Unit unit)
        {
            // The same instance is passed as both @this and owner. The handler uses owner for the
            // work and its logging, and @this to start the next pass.
            CooperativeCOMScheduler owner = @this;
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new SchedulerWorkflows.ReceiveLoop(@this, mailbox, owner));
        }

        /// <summary>
        /// Starts the periodic loop only when no token source is stored. The source returned by the
        /// scheduler's startPeriodicJobs is stored wrapped in Some, so StopPeriodicJobs can later
        /// cancel it. A second call while a source is stored only writes a log line.
        /// </summary>
        internal static void StartPeriodicJobs(CooperativeCOMScheduler @this, Unit unit)
        {
            // A null FSharpOption is F# None, which stands for the not-running state. Volatile
            // reads and writes make the field's latest value visible across threads.
            if (Volatile.Read<FSharpOption<CancellationTokenSource>>(ref @this.periodicJobsCt) == null)
            {
                Volatile.Write<FSharpOption<CancellationTokenSource>>(ref @this.periodicJobsCt, FSharpOption<CancellationTokenSource>.Some(@this.startPeriodicJobs()));
                return;
            }
            @this.log.Debug<string>("periodic scheduler already running");
        }

        /// <summary>
        /// Counterpart of StartPeriodicJobs. It cancels the stored source and sets the field back
        /// to None, so a later start stores a fresh source instead of reusing the cancelled one.
        /// When nothing is stored it only logs.
        /// </summary>
        internal static void StopPeriodicJobs(CooperativeCOMScheduler @this, Unit unit)
        {
            FSharpOption<CancellationTokenSource> current = Volatile.Read<FSharpOption<CancellationTokenSource>>(ref @this.periodicJobsCt);
            if (current == null)
            {
                @this.log.Debug<string>("periodic scheduler NOT running");
                return;
            }
            FSharpOption<CancellationTokenSource> running = current;
            CancellationTokenSource source = running.Value;
            source.Cancel();
            // The field is cleared only after Cancel has returned.
            Volatile.Write<FSharpOption<CancellationTokenSource>>(ref @this.periodicJobsCt, null);
        }

        /// <summary>
        /// Error handler for a single periodic job. It logs the failure and completes normally, so
        /// one bad job ends neither its round nor the endless loop of rounds.
        /// </summary>
        internal static FSharpAsync<Unit> HandlePeriodicJobError(CooperativeCOMScheduler @this, Exception error)
        {
            CooperativeCOMScheduler scheduler = @this;
            scheduler.log.DebugException("failed to execute periodic job", error);
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
        }

        [Serializable]
        internal sealed class WorkProcessorStarter : FSharpFunc<FSharpMailboxProcessor<WorkerMessage>, FSharpAsync<Unit>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public CooperativeCOMScheduler @this;

            public override FSharpAsync<Unit> Invoke(FSharpMailboxProcessor<WorkerMessage> mailbox)
            {
                return SchedulerWorkflows.RunWorkProcessor(this.@this, mailbox, (Unit) null);
            }
        }

        /// <summary>
        /// Workflow body that completes at once with unit. The Shutdown branch returns it, so that
        /// branch finishes without starting another receive pass.
        /// </summary>
        [Serializable]
        internal sealed class UnitCompletion : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerNonUserCode]
            internal UnitCompletion()
            {
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return ctxt.OnSuccess((Unit) null);
            }
        }

        /// <summary>
        /// Wraps the boxed work result in WorkExecutionResult.Success and replies with it. It runs
        /// only when the awaited task finished without an exception.
        /// </summary>
        [Serializable]
        internal sealed class ReplyWithSuccess : FSharpFunc<object, FSharpAsync<Unit>>
        {
            public FSharpAsyncReplyChannel<WorkExecutionResult> chan;

            [DebuggerNonUserCode]
            internal ReplyWithSuccess(FSharpAsyncReplyChannel<WorkExecutionResult> chan)
            {
                this.chan = chan;
            }

            public override FSharpAsync<Unit> Invoke(object result)
            {
                chan.Reply(WorkExecutionResult.NewSuccess(result));
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
            }
        }

        /// <summary>
        /// Feeds the value of the awaited scheduled task into its binder, ReplyWithSuccess in this
        /// file, so the reply is sent only after the task ends. An exception from the task skips
        /// the binder and goes to the enclosing TryWith.
        /// </summary>
        [Serializable]
        internal sealed class BindContinuation : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<object> computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<object, FSharpAsync<Unit>> binder;

            [DebuggerNonUserCode]
            internal BindContinuation(FSharpAsync<object> computation, FSharpFunc<object, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind<Unit, object>(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Runs the work of one Process message. It hands the work to the scheduler's schedule
        /// method with the message's IScheduler, awaits the returned Task&lt;object&gt;, then
        /// replies with success. Because it sits inside Delay, schedule is called only when the
        /// mailbox loop reaches this step, not when the message is unpacked.
        /// </summary>
        [Serializable]
        internal sealed class ScheduledWorkRunner : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public CooperativeCOMScheduler @this;

            public FSharpFunc<Unit, object> work;

            public IScheduler sched;

            public FSharpAsyncReplyChannel<WorkExecutionResult> chan;

            [DebuggerNonUserCode]
            internal ScheduledWorkRunner(CooperativeCOMScheduler @this, FSharpFunc<Unit, object> work, IScheduler sched, FSharpAsyncReplyChannel<WorkExecutionResult> chan)
            {
                this.@this = @this;
                this.work = work;
                this.sched = sched;
                this.chan = chan;
            }

            public override FSharpAsync<Unit> Invoke(Unit unit)
            {
                // AwaitTask resumes once the task ends. A faulted or cancelled task raises an
                // exception inside the workflow, and the TryWithExecution around this step turns
                // it into an Error reply.
                FSharpAsync<object> scheduled = FSharpAsync.AwaitTask<object>(this.@this.schedule<object>(sched, work));
                FSharpFunc<object, FSharpAsync<Unit>> reply = new SchedulerWorkflows.ReplyWithSuccess(chan);
                return AsyncPrimitives.MakeAsync<Unit>(new SchedulerWorkflows.BindContinuation(scheduled, reply));
            }
        }

        /// <summary>
        /// Catch filter for a Process step. It returns Some for every exception, so no error from
        /// the work escapes the mailbox loop; each one becomes an Error reply through
        /// HandleTaskError.
        /// </summary>
        [Serializable]
        internal sealed class ErrorReplyHandler : FSharpFunc<Exception, FSharpOption<FSharpAsync<Unit>>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public CooperativeCOMScheduler @this;

            public FSharpAsyncReplyChannel<WorkExecutionResult> chan;

            [DebuggerNonUserCode]
            internal ErrorReplyHandler(CooperativeCOMScheduler @this, FSharpAsyncReplyChannel<WorkExecutionResult> chan)
            {
                this.@this = @this;
                this.chan = chan;
            }

            public override FSharpOption<FSharpAsync<Unit>> Invoke(Exception error)
            {
                return FSharpOption<FSharpAsync<Unit>>.Some(SchedulerWorkflows.HandleTaskError(this.@this, chan, error));
            }
        }

        /// <summary>
        /// Wraps the delayed work step in try/with, so both the call to schedule and the awaited
        /// task are covered by ErrorReplyHandler.
        /// </summary>
        [Serializable]
        internal sealed class TryWithExecution : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public CooperativeCOMScheduler @this;

            public FSharpAsyncReplyChannel<WorkExecutionResult> chan;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation;

            [DebuggerNonUserCode]
            internal TryWithExecution(CooperativeCOMScheduler @this, FSharpAsyncReplyChannel<WorkExecutionResult> chan, FSharpAsync<Unit> computation)
            {
                this.@this = @this;
                this.chan = chan;
                this.computation = computation;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.TryWith<Unit>(ctxt, computation, new SchedulerWorkflows.ErrorReplyHandler(this.@this, chan));
            }
        }

        /// <summary>
        /// Continuation that starts the next receive pass with the same scheduler and mailbox once
        /// the pause after a Process message is over.
        /// </summary>
        [Serializable]
        internal sealed class WorkProcessorLoop : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public CooperativeCOMScheduler @this;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpMailboxProcessor<WorkerMessage> Mailbox;

            [DebuggerNonUserCode]
            internal WorkProcessorLoop(CooperativeCOMScheduler @this, FSharpMailboxProcessor<WorkerMessage> mailbox)
            {
                this.@this = @this;
                this.Mailbox = mailbox;
            }

            public override FSharpAsync<Unit> Invoke(Unit unit)
            {
                return SchedulerWorkflows.RunWorkProcessor(this.@this, Mailbox, (Unit) null);
            }
        }

        /// <summary>
        /// Sequences the 15 ms pause before the next loop pass.
        /// </summary>
        [Serializable]
        internal sealed class BindUnit : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

            [DebuggerNonUserCode]
            internal BindUnit(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Waits 15 ms after each processed message before receiving the next one. Queued items
        /// therefore cost their own run time plus 15 ms each. Ten queued items of 5 ms each give
        /// the tenth reply about 185 ms after the first starts: 10 × 5 ms of work plus 9 × 15 ms of
        /// pauses.
        /// </summary>
        [Serializable]
        internal sealed class ReceiveDelayLoop : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public CooperativeCOMScheduler @this;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpMailboxProcessor<WorkerMessage> Mailbox;

            [DebuggerNonUserCode]
            internal ReceiveDelayLoop(CooperativeCOMScheduler @this, FSharpMailboxProcessor<WorkerMessage> mailbox)
            {
                this.@this = @this;
                this.Mailbox = mailbox;
            }

            public override FSharpAsync<Unit> Invoke(Unit unit)
            {
                FSharpAsync<Unit> pause = FSharpAsync.Sleep(15);
                FSharpFunc<Unit, FSharpAsync<Unit>> loop = new SchedulerWorkflows.WorkProcessorLoop(this.@this, Mailbox);
                return AsyncPrimitives.MakeAsync<Unit>(new SchedulerWorkflows.BindUnit(pause, loop));
            }
        }

        /// <summary>
        /// Continuation that ignores its unit input and returns a workflow built beforehand; here
        /// that is the delayed pause-and-loop step.
        /// </summary>
        [Serializable]
        internal sealed class ComputationReturner : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation2;

            [DebuggerNonUserCode]
            internal ComputationReturner(FSharpAsync<Unit> computation2)
            {
                this.computation2 = computation2;
            }

            public override FSharpAsync<Unit> Invoke(Unit unit)
            {
                return computation2;
            }
        }

        /// <summary>
        /// Runs the guarded work to its end, then the pause and next pass. This order keeps the
        /// mailbox handling one message at a time, because the next Receive is only reached after
        /// the previous work has replied.
        /// </summary>
        [Serializable]
        internal sealed class SequentialUnitBind : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation1;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> part2;

            [DebuggerNonUserCode]
            internal SequentialUnitBind(FSharpAsync<Unit> computation1, FSharpFunc<Unit, FSharpAsync<Unit>> part2)
            {
                this.computation1 = computation1;
                this.part2 = part2;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation1, part2);
            }
        }

        /// <summary>
        /// Decides what one received message does. Shutdown answers its channel and ends the loop;
        /// Process runs the work under error handling and then loops.
        /// </summary>
        [Serializable]
        internal sealed class WorkerMessageHandler : FSharpFunc<WorkerMessage, FSharpAsync<Unit>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public CooperativeCOMScheduler @this;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpMailboxProcessor<WorkerMessage> Mailbox;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public CooperativeCOMScheduler owner;

            [DebuggerNonUserCode]
            internal WorkerMessageHandler(CooperativeCOMScheduler @this, FSharpMailboxProcessor<WorkerMessage> mailbox, CooperativeCOMScheduler owner)
            {
                this.@this = @this;
                this.Mailbox = mailbox;
                this.owner = owner;
            }

            public override FSharpAsync<Unit> Invoke(WorkerMessage message)
            {
                WorkerMessage.Shutdown shutdown;
                FSharpAsyncReplyChannel<Unit> shutdownReply;
                // The reply is sent before returning, so whoever posted the shutdown request
                // resumes. The returned completed workflow does not call RunWorkProcessor again,
                // so this loop receives no message posted afterwards.
                if (message is WorkerMessage.Shutdown)
                {
                    shutdown = (WorkerMessage.Shutdown) message;
                    shutdownReply = shutdown.item;
                    owner.log.Debug<string>("workProcessor shutting down");
                    shutdownReply.Reply((Unit) null);
                    return AsyncPrimitives.MakeAsync<Unit>(new SchedulerWorkflows.UnitCompletion());
                }
                // Any message that is not Shutdown is cast to Process. A message of another kind
                // would throw InvalidCastException here.
                WorkerMessage.Process process = (WorkerMessage.Process) message;
                FSharpFunc<Unit, object> work = process.item2;
                IScheduler scheduler = process.item1;
                FSharpAsyncReplyChannel<WorkExecutionResult> replyChannel = process.item3;
                FSharpAsync<Unit> guarded;
                // step first holds the delayed work. It is then reused for the delayed
                // pause-and-loop, after guarded has already captured its first value.
                FSharpAsync<Unit> step = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new SchedulerWorkflows.ScheduledWorkRunner(owner, work, scheduler, replyChannel));
                // Errors are caught around the work only, not around the pause and the next pass.
                guarded = AsyncPrimitives.MakeAsync<Unit>(new SchedulerWorkflows.TryWithExecution(owner, replyChannel, step));
                step = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new SchedulerWorkflows.ReceiveDelayLoop(this.@this, Mailbox));
                FSharpFunc<Unit, FSharpAsync<Unit>> continuation = new SchedulerWorkflows.ComputationReturner(step);
                // ErrorReplyHandler accepts every exception, so after a failing item the loop
                // continues exactly as after a successful one.
                return AsyncPrimitives.MakeAsync<Unit>(new SchedulerWorkflows.SequentialUnitBind(guarded, continuation));
            }
        }

        /// <summary>
        /// Hands the received message to WorkerMessageHandler as soon as Receive produces it.
        /// </summary>
        [Serializable]
        internal sealed class ReceiveBind : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<WorkerMessage> computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<WorkerMessage, FSharpAsync<Unit>> binder;

            [DebuggerNonUserCode]
            internal ReceiveBind(FSharpAsync<WorkerMessage> computation, FSharpFunc<WorkerMessage, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind<Unit, WorkerMessage>(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Body of one loop pass, built each time the delayed workflow from RunWorkProcessor
        /// starts.
        /// </summary>
        [Serializable]
        internal sealed class ReceiveLoop : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public CooperativeCOMScheduler @this;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpMailboxProcessor<WorkerMessage> Mailbox;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public CooperativeCOMScheduler owner;

            [DebuggerNonUserCode]
            internal ReceiveLoop(CooperativeCOMScheduler @this, FSharpMailboxProcessor<WorkerMessage> mailbox, CooperativeCOMScheduler owner)
            {
                this.@this = @this;
                this.Mailbox = mailbox;
                this.owner = owner;
            }

            public override FSharpAsync<Unit> Invoke(Unit unit)
            {
                // A None timeout makes Receive wait without limit, so an idle processor stays
                // parked here until the next message arrives.
                FSharpAsync<WorkerMessage> received = Mailbox.Receive((FSharpOption<int>) null);
                FSharpFunc<WorkerMessage, FSharpAsync<Unit>> handler = new SchedulerWorkflows.WorkerMessageHandler(this.@this, Mailbox, owner);
                return AsyncPrimitives.MakeAsync<Unit>(new SchedulerWorkflows.ReceiveBind(received, handler));
            }
        }

        [Serializable]
        internal sealed class TaskCompletionDecrement<T>
        {
            public CooperativeCOMScheduler @this;

            internal Task<T> Invoke(Task<T> task)
            {
                Interlocked.Decrement(ref @this.tasksInProgress);
                return task;
            }
        }

        /// <summary>
        /// Same as TaskCompletionDecrement&lt;T&gt;, for tasks with a unit result: one atomic
        /// decrement of tasksInProgress, and the task is passed through unchanged.
        /// </summary>
        [Serializable]
        internal sealed class TaskCompletionDecrementUnit
        {
            public CooperativeCOMScheduler @this;

            internal Task<Unit> Invoke(Task<Unit> task)
            {
                Interlocked.Decrement(ref @this.tasksInProgress);
                return task;
            }
        }

        /// <summary>
        /// Calls the source function and copies the whole sequence into an F# list. Every step of a
        /// lazily produced sequence therefore runs at once, on the calling thread, with no time
        /// slicing.
        /// </summary>
        [Serializable]
        internal sealed class UnitEnumerableToList : FSharpFunc<Unit, FSharpList<ReactiveUnit>>
        {
            public FSharpFunc<Unit, IEnumerable<ReactiveUnit>> Source;

            [DebuggerNonUserCode]
            internal UnitEnumerableToList(FSharpFunc<Unit, IEnumerable<ReactiveUnit>> source)
            {
                this.Source = source;
            }

            public override FSharpList<ReactiveUnit> Invoke(Unit unit)
            {
                // ToList walks the sequence to its end, so an endless sequence would never return.
                return SeqModule.ToList<ReactiveUnit>(Source.Invoke((Unit) null));
            }
        }

        /// <summary>
        /// Throws away the task and yields unit. F# represents unit as null, which is why null is
        /// cast to Unit.
        /// </summary>
        internal static class ToUnitFromTasks
        {
            internal static Unit Invoke(Task<FSharpList<ReactiveUnit>> task)
            {
                return (Unit) null;
            }
        }

        /// <summary>
        /// Builds the Shutdown message around the reply channel that PostAndAsyncReply supplies for
        /// each request.
        /// </summary>
        [Serializable]
        internal sealed class ShutdownMessageFactory : FSharpFunc<FSharpAsyncReplyChannel<Unit>, WorkerMessage>
        {
            [DebuggerNonUserCode]
            internal ShutdownMessageFactory()
            {
            }

            public override WorkerMessage Invoke(FSharpAsyncReplyChannel<Unit> replyChannel)
            {
                return WorkerMessage.NewShutdown(replyChannel);
            }
        }

        /// <summary>
        /// Completes immediately with unit. UnitAsyncDelay wraps it as the final step after the
        /// shutdown reply.
        /// </summary>
        [Serializable]
        internal sealed class CompletedAsyncReturn : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerNonUserCode]
            internal CompletedAsyncReturn()
            {
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return ctxt.OnSuccess((Unit) null);
            }
        }

        /// <summary>
        /// Delayed form of CompletedAsyncReturn, used as the continuation after the shutdown reply.
        /// </summary>
        [Serializable]
        internal sealed class UnitAsyncDelay : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerNonUserCode]
            internal UnitAsyncDelay()
            {
            }

            public override FSharpAsync<Unit> Invoke(Unit unit)
            {
                return AsyncPrimitives.MakeAsync<Unit>(new SchedulerWorkflows.CompletedAsyncReturn());
            }
        }

        /// <summary>
        /// Runs the shutdown request until its reply arrives, then the empty final step.
        /// </summary>
        [Serializable]
        internal sealed class UnitBindAsync : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

            [DebuggerNonUserCode]
            internal UnitBindAsync(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Posts Shutdown to the work processor and waits for its reply with no timeout. The loop
        /// takes messages in order and one at a time, so the reply comes only after the Process
        /// messages queued ahead of it have been handled.
        /// </summary>
        [Serializable]
        internal sealed class PostShutdownAsync : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public CooperativeCOMScheduler @this;

            [DebuggerNonUserCode]
            internal PostShutdownAsync(CooperativeCOMScheduler @this)
            {
                this.@this = @this;
            }

            public override FSharpAsync<Unit> Invoke(Unit unit)
            {
                // Ignore drops the unit reply, so this step has the unit-typed shape the bind
                // expects.
                FSharpAsync<Unit> shutdown = FSharpAsync.Ignore<Unit>(this.@this.workProcessor.PostAndAsyncReply<Unit>(new SchedulerWorkflows.ShutdownMessageFactory(), (FSharpOption<int>) null));
                FSharpFunc<Unit, FSharpAsync<Unit>> done = new SchedulerWorkflows.UnitAsyncDelay();
                return AsyncPrimitives.MakeAsync<Unit>(new SchedulerWorkflows.UnitBindAsync(shutdown, done));
            }
        }

        /// <summary>
        /// Catch filter that accepts every exception and replaces it with an empty workflow, so the
        /// failure is dropped without being logged.
        /// </summary>
        [Serializable]
        internal sealed class IgnoreExceptionZero : FSharpFunc<Exception, FSharpOption<FSharpAsync<Unit>>>
        {
            [DebuggerNonUserCode]
            internal IgnoreExceptionZero()
            {
            }

            public override FSharpOption<FSharpAsync<Unit>> Invoke(Exception error)
            {
                return FSharpOption<FSharpAsync<Unit>>.Some(ExtraTopLevelOperators.DefaultAsyncBuilder.Zero());
            }
        }

        /// <summary>
        /// Runs its computation under IgnoreExceptionZero, so it always completes with unit.
        /// </summary>
        [Serializable]
        internal sealed class TryWithZero : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation;

            [DebuggerNonUserCode]
            internal TryWithZero(FSharpAsync<Unit> computation)
            {
                this.computation = computation;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.TryWith<Unit>(ctxt, computation, new SchedulerWorkflows.IgnoreExceptionZero());
            }
        }

        [Serializable]
        internal sealed class PostShutdownDelay : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public CooperativeCOMScheduler @this;

            public override FSharpAsync<Unit> Invoke(Unit unit)
            {
                FSharpAsync<Unit> shutdown = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new SchedulerWorkflows.PostShutdownAsync(this.@this));
                return AsyncPrimitives.MakeAsync<Unit>(new SchedulerWorkflows.TryWithZero(shutdown));
            }
        }

        /// <summary>
        /// Runs work synchronously and completes the TaskCompletionSource with either its value or
        /// its exception. A caller awaiting Completion.Task then sees the outcome of work that ran
        /// wherever Invoke was called.
        /// </summary>
        [Serializable]
        internal sealed class TaskCompletionRunner<T>
        {
            public FSharpFunc<Unit, T> work;

            public TaskCompletionSource<T> Completion;

            public TaskCompletionRunner(FSharpFunc<Unit, T> work, TaskCompletionSource<T> completion)
            {
                this.work = work;
                this.Completion = completion;
            }

            internal void Invoke()
            {
                try
                {
                    Completion.SetResult(work.Invoke((Unit) null));
                }
                catch (Exception error)
                {
                    // A RuntimeWrappedException is replaced by the object it wraps, so the task
                    // faults with the value that was actually thrown rather than with the wrapper.
                    object unwrapped = error is RuntimeWrappedException ? ((RuntimeWrappedException) error).WrappedException : (object) error;
                    Exception failure = (Exception) unwrapped;
                    Completion.SetException(failure);
                }
            }
        }

        /// <summary>
        /// Boxes the T result of the work as object, so a single Process message type can carry
        /// work of any result type. ErrorOrSuccessUnwrap&lt;T&gt; unboxes it again for the caller.
        /// </summary>
        [Serializable]
        internal sealed class UnitFuncWrapper<T> : FSharpFunc<Unit, object>
        {
            public FSharpFunc<Unit, T> work;

            [DebuggerNonUserCode]
            internal UnitFuncWrapper(FSharpFunc<Unit, T> work)
            {
                this.work = work;
            }

            public override object Invoke(Unit unit)
            {
                return work.Invoke(unit);
            }
        }

        /// <summary>
        /// Given the reply channel that PostAndAsyncReply creates, builds the Process message from
        /// the target scheduler, the boxed work and that channel.
        /// </summary>
        [Serializable]
        internal sealed class ProcessMessageFactory<T> : FSharpFunc<FSharpAsyncReplyChannel<WorkExecutionResult>, WorkerMessage>
        {
            public FSharpFunc<Unit, T> work;

            public IScheduler scheduler;

            [DebuggerNonUserCode]
            internal ProcessMessageFactory(FSharpFunc<Unit, T> work, IScheduler scheduler)
            {
                this.work = work;
                this.scheduler = scheduler;
            }

            public override WorkerMessage Invoke(FSharpAsyncReplyChannel<WorkExecutionResult> chan)
            {
                return WorkerMessage.NewProcess(scheduler, new SchedulerWorkflows.UnitFuncWrapper<T>(work), chan);
            }
        }

        /// <summary>
        /// Completes immediately with the stored value.
        /// </summary>
        [Serializable]
        internal sealed class ConstantAsyncReturn<T> : FSharpFunc<AsyncActivation<T>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public T value;

            [DebuggerNonUserCode]
            internal ConstantAsyncReturn(T value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<T> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Completes immediately with the stored value. The unwrap step uses it to hand the unboxed
        /// result back to the caller.
        /// </summary>
        [Serializable]
        internal sealed class ValueAsyncReturn<T> : FSharpFunc<AsyncActivation<T>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public T value;

            [DebuggerNonUserCode]
            internal ValueAsyncReturn(T value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<T> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Turns a reply back into the caller's view. An Error reply rethrows its exception inside
        /// the caller's workflow; a Success reply is unboxed to T and returned.
        /// </summary>
        [Serializable]
        internal sealed class ErrorOrSuccessUnwrap<T> : FSharpFunc<Unit, FSharpAsync<T>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public WorkExecutionResult result;

            [DebuggerNonUserCode]
            internal ErrorOrSuccessUnwrap(WorkExecutionResult result)
            {
                this.result = result;
            }

            public override FSharpAsync<T> Invoke(Unit unit)
            {
                WorkExecutionResult.Error errorResult;
                Exception error;
                if (result is WorkExecutionResult.Error)
                {
                    errorResult = (WorkExecutionResult.Error) result;
                    error = errorResult.item;
                    // Throwing here, inside a delayed workflow, makes the failure of the work
                    // surface to whoever awaits the result.
                    throw error;
                }
                T value;
                WorkExecutionResult.Success success = (WorkExecutionResult.Success) result;
                object boxed = success.item;
                // UnboxGeneric throws InvalidCastException when the stored object is not a T.
                value = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<T>(boxed);
                return AsyncPrimitives.MakeAsync<T>(new SchedulerWorkflows.ValueAsyncReturn<T>(value));
            }
        }

        /// <summary>
        /// Continuation that ignores its unit input and returns the prebuilt unwrap workflow.
        /// </summary>
        [Serializable]
        internal sealed class ComputationUnitWrapper<T> : FSharpFunc<Unit, FSharpAsync<T>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<T> computation2;

            [DebuggerNonUserCode]
            internal ComputationUnitWrapper(FSharpAsync<T> computation2)
            {
                this.computation2 = computation2;
            }

            public override FSharpAsync<T> Invoke(Unit unit)
            {
                return computation2;
            }
        }

        /// <summary>
        /// Runs the timing log step first, then the unwrap step that yields the typed result.
        /// </summary>
        [Serializable]
        internal sealed class BindThenValue<T> : FSharpFunc<AsyncActivation<T>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation1;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<T>> part2;

            [DebuggerNonUserCode]
            internal BindThenValue(FSharpAsync<Unit> computation1, FSharpFunc<Unit, FSharpAsync<T>> part2)
            {
                this.computation1 = computation1;
                this.part2 = part2;
            }

            public override AsyncReturn Invoke(AsyncActivation<T> ctxt)
            {
                return AsyncPrimitives.Bind<T, Unit>(ctxt, computation1, part2);
            }
        }

        /// <summary>
        /// Stops the timer that was started before the post, logs slow requests, then unwraps the
        /// reply. The measured time includes waiting behind queued messages as well as the work
        /// itself.
        /// </summary>
        [Serializable]
        internal sealed class TimedResultHandler<T> : FSharpFunc<WorkExecutionResult, FSharpAsync<T>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public CooperativeCOMScheduler @this;

            public Stopwatch Stopwatch;

            [DebuggerNonUserCode]
            internal TimedResultHandler(CooperativeCOMScheduler @this, Stopwatch stopwatch)
            {
                this.@this = @this;
                this.Stopwatch = stopwatch;
            }

            public override FSharpAsync<T> Invoke(WorkExecutionResult result)
            {
                Stopwatch.Stop();
                FSharpAsync<Unit> logged;
                // Only times strictly above 1000 ms are logged. A reply after exactly 1000 ms is
                // silent; one after 1500 ms logs "action executed in 1500 ms". Both branches
                // continue with the same empty workflow.
                if (Stopwatch.ElapsedMilliseconds > 1000L)
                {
                    this.@this.log.Debug<long>("action executed in {0} ms", Stopwatch.ElapsedMilliseconds);
                    logged = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
                }
                else
                {
                    logged = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
                }
                FSharpAsync<Unit> first = logged;
                FSharpAsync<T> unwrap = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<T>(new SchedulerWorkflows.ErrorOrSuccessUnwrap<T>(result));
                FSharpFunc<Unit, FSharpAsync<T>> rest = new SchedulerWorkflows.ComputationUnitWrapper<T>(unwrap);
                return AsyncPrimitives.MakeAsync<T>(new SchedulerWorkflows.BindThenValue<T>(first, rest));
            }
        }

        /// <summary>
        /// Binds the awaited reply to TimedResultHandler&lt;T&gt;, so timing and unwrapping start
        /// when the reply arrives.
        /// </summary>
        [Serializable]
        internal sealed class BindWorkResult<T> : FSharpFunc<AsyncActivation<T>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<WorkExecutionResult> computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<WorkExecutionResult, FSharpAsync<T>> binder;

            [DebuggerNonUserCode]
            internal BindWorkResult(FSharpAsync<WorkExecutionResult> computation, FSharpFunc<WorkExecutionResult, FSharpAsync<T>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<T> ctxt)
            {
                return AsyncPrimitives.Bind<T, WorkExecutionResult>(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Posts one piece of work to the work processor and returns a workflow that yields its
        /// typed result. Each Invoke starts a new stopwatch and posts a new message. The fields
        /// have no constructor and have to be filled before Invoke.
        /// </summary>
        [Serializable]
        internal sealed class ExecuteWithTiming<T> : FSharpFunc<Unit, FSharpAsync<T>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public CooperativeCOMScheduler @this;

            public FSharpFunc<Unit, T> work;

            public IScheduler scheduler;

            public override FSharpAsync<T> Invoke(Unit unit)
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                // There is no timeout, so the caller waits as long as the mailbox takes to reach
                // and finish this message.
                FSharpAsync<WorkExecutionResult> reply = this.@this.workProcessor.PostAndAsyncReply<WorkExecutionResult>(new SchedulerWorkflows.ProcessMessageFactory<T>(work, scheduler), (FSharpOption<int>) null);
                FSharpFunc<WorkExecutionResult, FSharpAsync<T>> handler = new SchedulerWorkflows.TimedResultHandler<T>(this.@this, stopwatch);
                return AsyncPrimitives.MakeAsync<T>(new SchedulerWorkflows.BindWorkResult<T>(reply, handler));
            }
        }

        /// <summary>
        /// Advances the enumerator until the slice time is used up or the sequence ends, and
        /// returns true when more steps may remain. With a 50 ms slice and 20 ms steps, the checks
        /// at 0, 20 and 40 ms each allow a step and the check at 60 ms stops, so true is returned
        /// and the slice overran by up to one step. It returns false once MoveNext reports the end.
        /// </summary>
        [Serializable]
        internal sealed class TimeSliceRunner : FSharpFunc<Unit, bool>
        {
            public long timeSliceMsec;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public IEnumerator<ReactiveUnit> enumerator;

            public Stopwatch Stopwatch;

            [DebuggerNonUserCode]
            internal TimeSliceRunner(long timeSliceMsec, IEnumerator<ReactiveUnit> enumerator, Stopwatch stopwatch)
            {
                this.timeSliceMsec = timeSliceMsec;
                this.enumerator = enumerator;
                this.Stopwatch = stopwatch;
            }

            public override bool Invoke(Unit unit)
            {
                // The stopwatch is a field shared by every call. Start begins from zero here
                // because the previous call ended with Reset.
                Stopwatch.Start();
                // Starts as true, so the first check depends only on time.
                bool hasNext = true;
                while (true)
                {
                    bool withinSlice;
                    // With a slice of zero or less this test fails at once. No step then runs and
                    // true is returned, so a loop that repeats while this returns true makes no
                    // progress.
                    if (Stopwatch.ElapsedMilliseconds < timeSliceMsec)
                    {
                        withinSlice = hasNext;
                    }
                    else
                    {
                        withinSlice = false;
                    }
                    if (!withinSlice)
                    {
                        break;
                    }
                    hasNext = ((IEnumerator) enumerator).MoveNext();
                }
                // Reset zeroes the elapsed time for the next slice. Without it the time would add
                // up across calls, and every later call would stop before its first step.
                Stopwatch.Reset();
                return hasNext;
            }
        }

        /// <summary>
        /// Loop condition that reads the shared cell updated by the slice step. The cell starts as
        /// true, so the first slice always runs.
        /// </summary>
        [Serializable]
        internal sealed class HasNextGetter : FSharpFunc<Unit, bool>
        {
            public FSharpRef<bool> hasNext;

            [DebuggerNonUserCode]
            internal HasNextGetter(FSharpRef<bool> hasNext)
            {
                this.hasNext = hasNext;
            }

            public override bool Invoke(Unit unit)
            {
                return hasNext.contents;
            }
        }

        /// <summary>
        /// Stores the slice's answer in the shared cell that the loop condition reads.
        /// </summary>
        [Serializable]
        internal sealed class HasNextSetter : FSharpFunc<bool, FSharpAsync<Unit>>
        {
            public FSharpRef<bool> hasNext;

            [DebuggerNonUserCode]
            internal HasNextSetter(FSharpRef<bool> hasNext)
            {
                this.hasNext = hasNext;
            }

            public override FSharpAsync<Unit> Invoke(bool next)
            {
                hasNext.contents = next;
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
            }
        }

        /// <summary>
        /// Binds the slice result to HasNextSetter, so the cell changes only after the slice has
        /// finished.
        /// </summary>
        [Serializable]
        internal sealed class BindHasNext : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<bool> computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<bool, FSharpAsync<Unit>> binder;

            [DebuggerNonUserCode]
            internal BindHasNext(FSharpAsync<bool> computation, FSharpFunc<bool, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind<Unit, bool>(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// One loop iteration: runs the next slice through the scheduler's execute on the given
        /// IScheduler, then records whether the sequence has more steps. The steps inside a slice
        /// run wherever execute runs them, and the loop waits between slices.
        /// </summary>
        [Serializable]
        internal sealed class CooperativeSliceStep : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public CooperativeCOMScheduler @this;

            public IScheduler scheduler;

            public FSharpRef<bool> hasNext;

            public FSharpFunc<Unit, bool> nextSlice;

            [DebuggerNonUserCode]
            internal CooperativeSliceStep(CooperativeCOMScheduler @this, IScheduler scheduler, FSharpRef<bool> hasNext, FSharpFunc<Unit, bool> nextSlice)
            {
                this.@this = @this;
                this.scheduler = scheduler;
                this.hasNext = hasNext;
                this.nextSlice = nextSlice;
            }

            public override FSharpAsync<Unit> Invoke(Unit unit)
            {
                FSharpAsync<bool> slice = this.@this.execute<bool>(nextSlice, scheduler);
                FSharpFunc<bool, FSharpAsync<Unit>> store = new SchedulerWorkflows.HasNextSetter(hasNext);
                return AsyncPrimitives.MakeAsync<Unit>(new SchedulerWorkflows.BindHasNext(slice, store));
            }
        }

        /// <summary>
        /// Drives an enumerator slice by slice. It sets up a fresh cell that starts as true and one
        /// stopwatch shared by all slices, then a while loop whose body runs one slice and updates
        /// the cell. Slices run strictly one after another, because each iteration waits for its
        /// slice before the condition is read again.
        /// </summary>
        [Serializable]
        internal sealed class CooperativeEnumeratorLoop : FSharpFunc<IEnumerator<ReactiveUnit>, FSharpAsync<Unit>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public CooperativeCOMScheduler @this;

            public IScheduler scheduler;

            public long timeSliceMsec;

            [DebuggerNonUserCode]
            internal CooperativeEnumeratorLoop(CooperativeCOMScheduler @this, IScheduler scheduler, long timeSliceMsec)
            {
                this.@this = @this;
                this.scheduler = scheduler;
                this.timeSliceMsec = timeSliceMsec;
            }

            public override FSharpAsync<Unit> Invoke(IEnumerator<ReactiveUnit> enumerator)
            {
                FSharpRef<bool> hasNext = new FSharpRef<bool>(true);
                Stopwatch stopwatch = new Stopwatch();
                FSharpFunc<Unit, bool> nextSlice = new SchedulerWorkflows.TimeSliceRunner(timeSliceMsec, enumerator, stopwatch);
                return ExtraTopLevelOperators.DefaultAsyncBuilder.While(new SchedulerWorkflows.HasNextGetter(hasNext), ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new SchedulerWorkflows.CooperativeSliceStep(this.@this, scheduler, hasNext, nextSlice)));
            }
        }

        /// <summary>
        /// Gets the enumerator as soon as Invoke runs and binds it with Using. The enumerator is
        /// then disposed when the slice loop finishes, fails or is cancelled.
        /// </summary>
        [Serializable]
        internal sealed class CooperativeEnumerableUsing : FSharpFunc<IEnumerable<ReactiveUnit>, FSharpAsync<Unit>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public CooperativeCOMScheduler @this;

            public IScheduler scheduler;

            public long timeSliceMsec;

            [DebuggerNonUserCode]
            internal CooperativeEnumerableUsing(CooperativeCOMScheduler @this, IScheduler scheduler, long timeSliceMsec)
            {
                this.@this = @this;
                this.scheduler = scheduler;
                this.timeSliceMsec = timeSliceMsec;
            }

            public override FSharpAsync<Unit> Invoke(IEnumerable<ReactiveUnit> steps)
            {
                // GetEnumerator is called before Using takes ownership, so an exception thrown by
                // it is raised directly from Invoke.
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Using<IEnumerator<ReactiveUnit>, Unit>(steps.GetEnumerator(), new SchedulerWorkflows.CooperativeEnumeratorLoop(this.@this, scheduler, timeSliceMsec));
            }
        }

        /// <summary>
        /// Binds the produced sequence to the slicing loop.
        /// </summary>
        [Serializable]
        internal sealed class BindEnumerable : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<IEnumerable<ReactiveUnit>> computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<IEnumerable<ReactiveUnit>, FSharpAsync<Unit>> binder;

            [DebuggerNonUserCode]
            internal BindEnumerable(FSharpAsync<IEnumerable<ReactiveUnit>> computation, FSharpFunc<IEnumerable<ReactiveUnit>, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind<Unit, IEnumerable<ReactiveUnit>>(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Entry point for a cooperative job. It first runs the work function through execute to
        /// obtain the sequence of steps, then slices that sequence on the same scheduler with the
        /// given slice length. The fields have no constructor and have to be set before Invoke.
        /// </summary>
        [Serializable]
        internal sealed class CooperativeExecuteStep : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public CooperativeCOMScheduler @this;

            public FSharpFunc<Unit, IEnumerable<ReactiveUnit>> work;

            public IScheduler scheduler;

            public long timeSliceMsec;

            public override FSharpAsync<Unit> Invoke(Unit unit)
            {
                FSharpAsync<IEnumerable<ReactiveUnit>> steps = this.@this.execute<IEnumerable<ReactiveUnit>>(work, scheduler);
                FSharpFunc<IEnumerable<ReactiveUnit>, FSharpAsync<Unit>> run = new SchedulerWorkflows.CooperativeEnumerableUsing(this.@this, scheduler, timeSliceMsec);
                return AsyncPrimitives.MakeAsync<Unit>(new SchedulerWorkflows.BindEnumerable(steps, run));
            }
        }

        /// <summary>
        /// Applies the same slicing rule as TimeSliceRunner on the schedule-based path. It advances
        /// until the slice time is spent or the sequence ends, returns whether more steps may
        /// remain, and resets the shared stopwatch for the next call.
        /// </summary>
        [Serializable]
        internal sealed class TimeSliceEnumerator : FSharpFunc<Unit, bool>
        {
            public long timeSliceMsec;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public IEnumerator<ReactiveUnit> enumerator;

            public Stopwatch Stopwatch;

            [DebuggerNonUserCode]
            internal TimeSliceEnumerator(long timeSliceMsec, IEnumerator<ReactiveUnit> enumerator, Stopwatch stopwatch)
            {
                this.timeSliceMsec = timeSliceMsec;
                this.enumerator = enumerator;
                this.Stopwatch = stopwatch;
            }

            public override bool Invoke(Unit unit)
            {
                Stopwatch.Start();
                bool hasNext = true;
                while (true)
                {
                    bool withinSlice;
                    if (Stopwatch.ElapsedMilliseconds < timeSliceMsec)
                    {
                        withinSlice = hasNext;
                    }
                    else
                    {
                        withinSlice = false;
                    }
                    if (!withinSlice)
                    {
                        break;
                    }
                    hasNext = ((IEnumerator) enumerator).MoveNext();
                }
                // Reset lets the next slice start from zero elapsed time.
                Stopwatch.Reset();
                return hasNext;
            }
        }

        /// <summary>
        /// Loop condition for the schedule-based slice loop. It reads the shared cell, which starts
        /// as true.
        /// </summary>
        [Serializable]
        internal sealed class HasNextGetter2 : FSharpFunc<Unit, bool>
        {
            public FSharpRef<bool> hasNext;

            [DebuggerNonUserCode]
            internal HasNextGetter2(FSharpRef<bool> hasNext)
            {
                this.hasNext = hasNext;
            }

            public override bool Invoke(Unit unit)
            {
                return hasNext.contents;
            }
        }

        /// <summary>
        /// Stores the result of a scheduled slice in the shared cell.
        /// </summary>
        [Serializable]
        internal sealed class HasNextSetter2 : FSharpFunc<bool, FSharpAsync<Unit>>
        {
            public FSharpRef<bool> hasNext;

            [DebuggerNonUserCode]
            internal HasNextSetter2(FSharpRef<bool> hasNext)
            {
                this.hasNext = hasNext;
            }

            public override FSharpAsync<Unit> Invoke(bool next)
            {
                hasNext.contents = next;
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
            }
        }

        /// <summary>
        /// Binds the awaited slice result to HasNextSetter2.
        /// </summary>
        [Serializable]
        internal sealed class BindHasNext2 : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<bool> computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<bool, FSharpAsync<Unit>> binder;

            [DebuggerNonUserCode]
            internal BindHasNext2(FSharpAsync<bool> computation, FSharpFunc<bool, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind<Unit, bool>(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// One iteration on the schedule-based path. The slice goes through the scheduler's
        /// schedule method as its own task, which is awaited with AwaitTask, instead of going
        /// through execute.
        /// </summary>
        [Serializable]
        internal sealed class ScheduledSliceStep : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public CooperativeCOMScheduler @this;

            public IScheduler scheduler;

            public FSharpRef<bool> hasNext;

            public FSharpFunc<Unit, bool> nextSlice;

            [DebuggerNonUserCode]
            internal ScheduledSliceStep(CooperativeCOMScheduler @this, IScheduler scheduler, FSharpRef<bool> hasNext, FSharpFunc<Unit, bool> nextSlice)
            {
                this.@this = @this;
                this.scheduler = scheduler;
                this.hasNext = hasNext;
                this.nextSlice = nextSlice;
            }

            public override FSharpAsync<Unit> Invoke(Unit unit)
            {
                // If the slice task faults, the exception leaves the while loop, and Using in
                // ScheduledEnumerableUsing disposes the enumerator.
                FSharpAsync<bool> slice = FSharpAsync.AwaitTask<bool>(this.@this.schedule<bool>(scheduler, nextSlice));
                FSharpFunc<bool, FSharpAsync<Unit>> store = new SchedulerWorkflows.HasNextSetter2(hasNext);
                return AsyncPrimitives.MakeAsync<Unit>(new SchedulerWorkflows.BindHasNext2(slice, store));
            }
        }

        /// <summary>
        /// Same loop as CooperativeEnumeratorLoop: a cell that starts as true and one shared
        /// stopwatch, with each iteration dispatching a scheduled slice.
        /// </summary>
        [Serializable]
        internal sealed class ScheduledEnumeratorLoop : FSharpFunc<IEnumerator<ReactiveUnit>, FSharpAsync<Unit>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public CooperativeCOMScheduler @this;

            public IScheduler scheduler;

            public long timeSliceMsec;

            [DebuggerNonUserCode]
            internal ScheduledEnumeratorLoop(CooperativeCOMScheduler @this, IScheduler scheduler, long timeSliceMsec)
            {
                this.@this = @this;
                this.scheduler = scheduler;
                this.timeSliceMsec = timeSliceMsec;
            }

            public override FSharpAsync<Unit> Invoke(IEnumerator<ReactiveUnit> enumerator)
            {
                FSharpRef<bool> hasNext = new FSharpRef<bool>(true);
                Stopwatch stopwatch = new Stopwatch();
                FSharpFunc<Unit, bool> nextSlice = new SchedulerWorkflows.TimeSliceEnumerator(timeSliceMsec, enumerator, stopwatch);
                return ExtraTopLevelOperators.DefaultAsyncBuilder.While(new SchedulerWorkflows.HasNextGetter2(hasNext), ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new SchedulerWorkflows.ScheduledSliceStep(this.@this, scheduler, hasNext, nextSlice)));
            }
        }

        /// <summary>
        /// Binds the enumerator with Using, so it is disposed however the scheduled slice loop
        /// ends.
        /// </summary>
        [Serializable]
        internal sealed class ScheduledEnumerableUsing : FSharpFunc<IEnumerable<ReactiveUnit>, FSharpAsync<Unit>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public CooperativeCOMScheduler @this;

            public IScheduler scheduler;

            public long timeSliceMsec;

            [DebuggerNonUserCode]
            internal ScheduledEnumerableUsing(CooperativeCOMScheduler @this, IScheduler scheduler, long timeSliceMsec)
            {
                this.@this = @this;
                this.scheduler = scheduler;
                this.timeSliceMsec = timeSliceMsec;
            }

            public override FSharpAsync<Unit> Invoke(IEnumerable<ReactiveUnit> steps)
            {
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Using<IEnumerator<ReactiveUnit>, Unit>(steps.GetEnumerator(), new SchedulerWorkflows.ScheduledEnumeratorLoop(this.@this, scheduler, timeSliceMsec));
            }
        }

        /// <summary>
        /// Binds the scheduled sequence to the schedule-based slicing loop.
        /// </summary>
        [Serializable]
        internal sealed class BindEnumerable2 : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<IEnumerable<ReactiveUnit>> computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<IEnumerable<ReactiveUnit>, FSharpAsync<Unit>> binder;

            [DebuggerNonUserCode]
            internal BindEnumerable2(FSharpAsync<IEnumerable<ReactiveUnit>> computation, FSharpFunc<IEnumerable<ReactiveUnit>, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind<Unit, IEnumerable<ReactiveUnit>>(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Schedule-based counterpart of CooperativeExecuteStep. The sequence is produced by a
        /// scheduled task, and every slice is then scheduled as a separate task. The fields are set
        /// by the creator.
        /// </summary>
        [Serializable]
        internal sealed class ScheduledExecuteStep : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public CooperativeCOMScheduler @this;

            public FSharpFunc<Unit, IEnumerable<ReactiveUnit>> work;

            public IScheduler scheduler;

            public long timeSliceMsec;

            public override FSharpAsync<Unit> Invoke(Unit unit)
            {
                FSharpAsync<IEnumerable<ReactiveUnit>> steps = FSharpAsync.AwaitTask<IEnumerable<ReactiveUnit>>(this.@this.schedule<IEnumerable<ReactiveUnit>>(scheduler, work));
                FSharpFunc<IEnumerable<ReactiveUnit>, FSharpAsync<Unit>> run = new SchedulerWorkflows.ScheduledEnumerableUsing(this.@this, scheduler, timeSliceMsec);
                return AsyncPrimitives.MakeAsync<Unit>(new SchedulerWorkflows.BindEnumerable2(steps, run));
            }
        }

        /// <summary>
        /// Handler registered through OnCancel. It runs if the periodic workflow is cancelled while
        /// the registration is held, and it only writes a log line.
        /// </summary>
        [Serializable]
        internal sealed class PeriodicJobCancelLogger : FSharpFunc<Unit, Unit>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public CooperativeCOMScheduler @this;

            [DebuggerNonUserCode]
            internal PeriodicJobCancelLogger(CooperativeCOMScheduler @this)
            {
                this.@this = @this;
            }

            public override Unit Invoke(Unit unit)
            {
                this.@this.log.Debug<string>("Periodic job execution cancelled!");
                return (Unit) null;
            }
        }

        /// <summary>
        /// Condition of the endless periodic loop. The loop ends only when cancellation stops the
        /// workflow or an exception escapes a round.
        /// </summary>
        [Serializable]
        internal sealed class AlwaysTrue : FSharpFunc<Unit, bool>
        {
            [DebuggerNonUserCode]
            internal AlwaysTrue()
            {
            }

            public override bool Invoke(Unit unit)
            {
                return true;
            }
        }

        /// <summary>
        /// Completes immediately with unit.
        /// </summary>
        [Serializable]
        internal sealed class UnitAsyncReturn : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerNonUserCode]
            internal UnitAsyncReturn()
            {
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return ctxt.OnSuccess((Unit) null);
            }
        }

        /// <summary>
        /// Delayed form of UnitAsyncReturn, used as the step after a periodic job.
        /// </summary>
        [Serializable]
        internal sealed class UnitAsyncComputation : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerNonUserCode]
            internal UnitAsyncComputation()
            {
            }

            public override FSharpAsync<Unit> Invoke(Unit unit)
            {
                return AsyncPrimitives.MakeAsync<Unit>(new SchedulerWorkflows.UnitAsyncReturn());
            }
        }

        /// <summary>
        /// Runs a periodic job and then the empty final step.
        /// </summary>
        [Serializable]
        internal sealed class UnitBindUnit : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

            [DebuggerNonUserCode]
            internal UnitBindUnit(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Runs one periodic job through the scheduler's executeCooperativeImmediate with the
        /// configured time slice, then completes with unit.
        /// </summary>
        [Serializable]
        internal sealed class ExecuteCooperativeStep : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public CooperativeCOMScheduler @this;

            public long timeSliceMsec;

            public IScheduler sched;

            public FSharpFunc<Unit, IEnumerable<ReactiveUnit>> action;

            [DebuggerNonUserCode]
            internal ExecuteCooperativeStep(CooperativeCOMScheduler @this, long timeSliceMsec, IScheduler sched, FSharpFunc<Unit, IEnumerable<ReactiveUnit>> action)
            {
                this.@this = @this;
                this.timeSliceMsec = timeSliceMsec;
                this.sched = sched;
                this.action = action;
            }

            public override FSharpAsync<Unit> Invoke(Unit unit)
            {
                FSharpAsync<Unit> execution = this.@this.executeCooperativeImmediate(action, sched, timeSliceMsec);
                FSharpFunc<Unit, FSharpAsync<Unit>> done = new SchedulerWorkflows.UnitAsyncComputation();
                return AsyncPrimitives.MakeAsync<Unit>(new SchedulerWorkflows.UnitBindUnit(execution, done));
            }
        }

        /// <summary>
        /// Accepts every exception from one job and passes it to HandlePeriodicJobError to be
        /// logged.
        /// </summary>
        [Serializable]
        internal sealed class PeriodicJobErrorHandler : FSharpFunc<Exception, FSharpOption<FSharpAsync<Unit>>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public CooperativeCOMScheduler @this;

            [DebuggerNonUserCode]
            internal PeriodicJobErrorHandler(CooperativeCOMScheduler @this)
            {
                this.@this = @this;
            }

            public override FSharpOption<FSharpAsync<Unit>> Invoke(Exception error)
            {
                return FSharpOption<FSharpAsync<Unit>>.Some(SchedulerWorkflows.HandlePeriodicJobError(this.@this, error));
            }
        }

        /// <summary>
        /// Guards a single job, so a failing job is logged and the round moves on to the next job.
        /// </summary>
        [Serializable]
        internal sealed class TryWithPeriodic : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public CooperativeCOMScheduler @this;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation;

            [DebuggerNonUserCode]
            internal TryWithPeriodic(CooperativeCOMScheduler @this, FSharpAsync<Unit> computation)
            {
                this.@this = @this;
                this.computation = computation;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.TryWith<Unit>(ctxt, computation, new SchedulerWorkflows.PeriodicJobErrorHandler(this.@this));
            }
        }

        /// <summary>
        /// Body of the for loop in each round. It unpacks one (IScheduler, work) pair and runs it
        /// under TryWithPeriodic. The job is delayed, so the call to executeCooperativeImmediate,
        /// and any exception it throws, happen inside the try/with.
        /// </summary>
        [Serializable]
        internal sealed class JobTupleRunner : FSharpFunc<SchedulerJob, FSharpAsync<Unit>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public CooperativeCOMScheduler @this;

            public long timeSliceMsec;

            [DebuggerNonUserCode]
            internal JobTupleRunner(CooperativeCOMScheduler @this, long timeSliceMsec)
            {
                this.@this = @this;
                this.timeSliceMsec = timeSliceMsec;
            }

            public override FSharpAsync<Unit> Invoke(SchedulerJob job)
            {
                IScheduler scheduler = job.Item1;
                FSharpFunc<Unit, IEnumerable<ReactiveUnit>> action = job.Item2;
                FSharpAsync<Unit> step = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new SchedulerWorkflows.ExecuteCooperativeStep(this.@this, timeSliceMsec, scheduler, action));
                return AsyncPrimitives.MakeAsync<Unit>(new SchedulerWorkflows.TryWithPeriodic(this.@this, step));
            }
        }

        /// <summary>
        /// Completes immediately with unit.
        /// </summary>
        [Serializable]
        internal sealed class UnitAsyncReturn2 : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerNonUserCode]
            internal UnitAsyncReturn2()
            {
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return ctxt.OnSuccess((Unit) null);
            }
        }

        /// <summary>
        /// Delayed form of UnitAsyncReturn2, the step after the pause between rounds.
        /// </summary>
        [Serializable]
        internal sealed class UnitAsyncComputation2 : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerNonUserCode]
            internal UnitAsyncComputation2()
            {
            }

            public override FSharpAsync<Unit> Invoke(Unit unit)
            {
                return AsyncPrimitives.MakeAsync<Unit>(new SchedulerWorkflows.UnitAsyncReturn2());
            }
        }

        /// <summary>
        /// Sequences the 300 ms pause before the empty final step.
        /// </summary>
        [Serializable]
        internal sealed class BindUnitSleep : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

            [DebuggerNonUserCode]
            internal BindUnitSleep(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// The 300 ms pause that closes each round. Even a job list whose jobs finish instantly
        /// repeats at most about three times per second.
        /// </summary>
        [Serializable]
        internal sealed class SleepThenReturn : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerNonUserCode]
            internal SleepThenReturn()
            {
            }

            public override FSharpAsync<Unit> Invoke(Unit unit)
            {
                FSharpAsync<Unit> pause = FSharpAsync.Sleep(300);
                FSharpFunc<Unit, FSharpAsync<Unit>> done = new SchedulerWorkflows.UnitAsyncComputation2();
                return AsyncPrimitives.MakeAsync<Unit>(new SchedulerWorkflows.BindUnitSleep(pause, done));
            }
        }

        /// <summary>
        /// Continuation that ignores its unit input and returns the prebuilt pause workflow.
        /// </summary>
        [Serializable]
        internal sealed class ComputationUnitConstant : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation2;

            [DebuggerNonUserCode]
            internal ComputationUnitConstant(FSharpAsync<Unit> computation2)
            {
                this.computation2 = computation2;
            }

            public override FSharpAsync<Unit> Invoke(Unit unit)
            {
                return computation2;
            }
        }

        /// <summary>
        /// Runs all jobs of the round before the pause.
        /// </summary>
        [Serializable]
        internal sealed class BindUnitPart : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation1;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> part2;

            [DebuggerNonUserCode]
            internal BindUnitPart(FSharpAsync<Unit> computation1, FSharpFunc<Unit, FSharpAsync<Unit>> part2)
            {
                this.computation1 = computation1;
                this.part2 = part2;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation1, part2);
            }
        }

        /// <summary>
        /// One round: runs every job in order, each waiting for the previous one to finish, then
        /// pauses 300 ms. Three jobs of 100 ms each make a round of about 600 ms.
        /// </summary>
        [Serializable]
        internal sealed class ForEachJob : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public CooperativeCOMScheduler @this;

            public long timeSliceMsec;

            public IEnumerable<SchedulerJob> jobs;

            [DebuggerNonUserCode]
            internal ForEachJob(CooperativeCOMScheduler @this, long timeSliceMsec, IEnumerable<SchedulerJob> jobs)
            {
                this.@this = @this;
                this.timeSliceMsec = timeSliceMsec;
                this.jobs = jobs;
            }

            public override FSharpAsync<Unit> Invoke(Unit unit)
            {
                // For enumerates jobs afresh in every round, so a lazily built sequence is
                // evaluated again each time. An exception raised by that enumeration itself is not
                // caught by TryWithPeriodic.
                FSharpAsync<Unit> runAll = ExtraTopLevelOperators.DefaultAsyncBuilder.For<SchedulerJob>(jobs, new SchedulerWorkflows.JobTupleRunner(this.@this, timeSliceMsec));
                FSharpAsync<Unit> pause = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new SchedulerWorkflows.SleepThenReturn());
                FSharpFunc<Unit, FSharpAsync<Unit>> then = new SchedulerWorkflows.ComputationUnitConstant(pause);
                return AsyncPrimitives.MakeAsync<Unit>(new SchedulerWorkflows.BindUnitPart(runAll, then));
            }
        }

        /// <summary>
        /// Repeats rounds without end. The registration argument is not used here; it is disposed
        /// by the Using in UsingJobs.
        /// </summary>
        [Serializable]
        internal sealed class WhileJobsDisposable : FSharpFunc<IDisposable, FSharpAsync<Unit>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public CooperativeCOMScheduler @this;

            public long timeSliceMsec;

            public IEnumerable<SchedulerJob> jobs;

            [DebuggerNonUserCode]
            internal WhileJobsDisposable(CooperativeCOMScheduler @this, long timeSliceMsec, IEnumerable<SchedulerJob> jobs)
            {
                this.@this = @this;
                this.timeSliceMsec = timeSliceMsec;
                this.jobs = jobs;
            }

            public override FSharpAsync<Unit> Invoke(IDisposable registration)
            {
                return ExtraTopLevelOperators.DefaultAsyncBuilder.While(new SchedulerWorkflows.AlwaysTrue(), ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new SchedulerWorkflows.ForEachJob(this.@this, timeSliceMsec, jobs)));
            }
        }

        /// <summary>
        /// Binds the cancellation registration with Using, so it is disposed when the loop exits
        /// through cancellation or an exception.
        /// </summary>
        [Serializable]
        internal sealed class UsingJobs : FSharpFunc<IDisposable, FSharpAsync<Unit>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public CooperativeCOMScheduler @this;

            public long timeSliceMsec;

            public IEnumerable<SchedulerJob> jobs;

            [DebuggerNonUserCode]
            internal UsingJobs(CooperativeCOMScheduler @this, long timeSliceMsec, IEnumerable<SchedulerJob> jobs)
            {
                this.@this = @this;
                this.timeSliceMsec = timeSliceMsec;
                this.jobs = jobs;
            }

            public override FSharpAsync<Unit> Invoke(IDisposable registration)
            {
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Using<IDisposable, Unit>(registration, new SchedulerWorkflows.WhileJobsDisposable(this.@this, timeSliceMsec, jobs));
            }
        }

        /// <summary>
        /// Binds the OnCancel registration to the body that runs under it.
        /// </summary>
        [Serializable]
        internal sealed class BindDisposable : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<IDisposable> computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<IDisposable, FSharpAsync<Unit>> binder;

            [DebuggerNonUserCode]
            internal BindDisposable(FSharpAsync<IDisposable> computation, FSharpFunc<IDisposable, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind<Unit, IDisposable>(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Top of the periodic workflow. It registers the cancellation log handler, then runs the
        /// endless job rounds while that registration is held. The fields have no constructor and
        /// are set by the creator.
        /// </summary>
        [Serializable]
        internal sealed class OnCancelJobs : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public CooperativeCOMScheduler @this;

            public long timeSliceMsec;

            public IEnumerable<SchedulerJob> jobs;

            public override FSharpAsync<Unit> Invoke(Unit unit)
            {
                // OnCancel yields an IDisposable registration; its handler runs if this workflow's
                // cancellation token is cancelled while the registration is held.
                FSharpAsync<IDisposable> cancelHandler = FSharpAsync.OnCancel(new SchedulerWorkflows.PeriodicJobCancelLogger(this.@this));
                FSharpFunc<IDisposable, FSharpAsync<Unit>> body = new SchedulerWorkflows.UsingJobs(this.@this, timeSliceMsec, jobs);
                return AsyncPrimitives.MakeAsync<Unit>(new SchedulerWorkflows.BindDisposable(cancelHandler, body));
            }
        }

        /// <summary>
        /// Wraps a C# Func that produces the step sequence as an F# function from unit, the form
        /// used in the job tuples.
        /// </summary>
        [Serializable]
        internal sealed class UnitFuncAdapter : FSharpFunc<Unit, IEnumerable<ReactiveUnit>>
        {
            public Func<IEnumerable<ReactiveUnit>> Func;

            [DebuggerNonUserCode]
            internal UnitFuncAdapter(Func<IEnumerable<ReactiveUnit>> func)
            {
                this.Func = func;
            }

            public override IEnumerable<ReactiveUnit> Invoke(Unit unit)
            {
                return Func.Invoke();
            }
        }

        [Serializable]
        internal sealed class ScheduleModeMapper : FSharpFunc<DelayedSchedulerJob, SchedulerJob>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public CooperativeCOMScheduler @this;

            public override SchedulerJob Invoke(DelayedSchedulerJob job)
            {
                ScheduleMode mode = job.Item1;
                Func<IEnumerable<ReactiveUnit>> jobFactory = job.Item2;
                // The Func is wrapped, not called, so no steps are produced until the job runs.
                return new Tuple<IScheduler, FSharpFunc<Unit, IEnumerable<ReactiveUnit>>>(this.@this.getScheduler(mode), new SchedulerWorkflows.UnitFuncAdapter(jobFactory));
            }
        }

        /// <summary>
        /// Lets a C# Action run where an F# function from unit to unit is expected. Exceptions from
        /// the action pass straight through.
        /// </summary>
        [Serializable]
        internal sealed class ActionUnitAdapter : FSharpFunc<Unit, Unit>
        {
            public Action Action;

            [DebuggerNonUserCode]
            internal ActionUnitAdapter(Action action)
            {
                this.Action = action;
            }

            public override Unit Invoke(Unit unit)
            {
                Action.Invoke();
                return (Unit) null;
            }
        }

        /// <summary>
        /// Lets a C# Func&lt;T&gt; run where an F# function from unit to T is expected, for example
        /// as work passed to the timed request.
        /// </summary>
        [Serializable]
        internal sealed class FuncAdapter<T> : FSharpFunc<Unit, T>
        {
            public Func<T> Func;

            [DebuggerNonUserCode]
            internal FuncAdapter(Func<T> func)
            {
                this.Func = func;
            }

            public override T Invoke(Unit unit)
            {
                return Func.Invoke();
            }
        }

        /// <summary>
        /// Lets a C# Func that produces the step sequence run where an F# function from unit is
        /// expected. Calling it only returns the sequence; the steps run as it is enumerated.
        /// </summary>
        [Serializable]
        internal sealed class EnumerableFuncAdapter : FSharpFunc<Unit, IEnumerable<ReactiveUnit>>
        {
            public Func<IEnumerable<ReactiveUnit>> Func;

            [DebuggerNonUserCode]
            internal EnumerableFuncAdapter(Func<IEnumerable<ReactiveUnit>> func)
            {
                this.Func = func;
            }

            public override IEnumerable<ReactiveUnit> Invoke(Unit unit)
            {
                return Func.Invoke();
            }
        }
    }
}
