using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Threading;
using System.Threading.Tasks;
using CooperativeScheduling;
using Elvera.Logging;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using ReactiveUnit = System.Reactive.Unit;
using DelayedSchedulerJob = System.Tuple<Elvera.Multitasking.ScheduleMode, System.Func<System.Collections.Generic.IEnumerable<System.Reactive.Unit>>>;
using SchedulerJob = System.Tuple<System.Reactive.Concurrency.IScheduler, Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, System.Collections.Generic.IEnumerable<System.Reactive.Unit>>>;

namespace Elvera.Multitasking
{
    /// <summary>
    /// Runs COM work cooperatively on the Word thread. Posted work goes one piece at a time
    /// through a mailbox to the scheduler of its mode, and its result or error comes back as a
    /// task. The periodic jobs, once started, run round after round; each job is a sequence whose
    /// steps are cut into time slices, one slice per scheduled run, so that posted work and the
    /// thread's own messages get their turn between slices.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public class CooperativeCOMScheduler : IDisposable
    {
        internal ILoggerEx log;

        internal Thread wordThread;

        internal WinFormsTimerScheduler mainThreadScheduler;

        internal FSharpList<SchedulerJob> jobs;

        internal long timeSliceMsec;

        internal FSharpMailboxProcessor<WorkerMessage> workProcessor;

        internal FSharpOption<CancellationTokenSource> periodicJobsCt;

        internal int tasksInProgress;

        public CooperativeCOMScheduler(Thread wordThread, IObservable<EventArgs> timerTick, IEnumerable<DelayedSchedulerJob> periodicJobs)
        {
            this.log = Elvera.Logging.Logging.GetLogger<CooperativeCOMScheduler>();
            this.wordThread = wordThread;
            this.mainThreadScheduler = new WinFormsTimerScheduler(timerTick);
            this.timeSliceMsec = 50L;
            this.jobs = SeqModule.ToList(SeqModule.Map(new SchedulerWorkflows.ScheduleModeMapper { @this = this }, periodicJobs));
            this.workProcessor = FSharpMailboxProcessor<WorkerMessage>.Start(new SchedulerWorkflows.WorkProcessorStarter { @this = this }, null);
        }

        internal IScheduler getScheduler(ScheduleMode mode)
        {
            return this.mainThreadScheduler;
        }

        internal Task<T> schedule<T>(IScheduler sched, FSharpFunc<Unit, T> work)
        {
            var completion = new TaskCompletionSource<T>();
            sched.Schedule(new Action(new SchedulerWorkflows.TaskCompletionRunner<T>(work, completion).Invoke));
            return completion.Task;
        }

        internal FSharpAsync<T> execute<T>(FSharpFunc<Unit, T> work, IScheduler scheduler)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new SchedulerWorkflows.ExecuteWithTiming<T> { @this = this, work = work, scheduler = scheduler });
        }

        internal FSharpAsync<Unit> executeCooperativeImmediate(FSharpFunc<Unit, IEnumerable<ReactiveUnit>> action, IScheduler sched, long timeSliceMsec)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new SchedulerWorkflows.ScheduledExecuteStep { @this = this, work = action, scheduler = sched, timeSliceMsec = timeSliceMsec });
        }

        internal CancellationTokenSource startPeriodicJobs()
        {
            var source = new CancellationTokenSource();
            FSharpAsync.Start(ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new SchedulerWorkflows.OnCancelJobs { @this = this, timeSliceMsec = this.timeSliceMsec, jobs = this.jobs }), FSharpOption<CancellationToken>.Some(source.Token));
            return source;
        }

        /// <summary>Work posted on the Word thread itself runs at once, as it would wait for that thread.</summary>
        public Task RunInWordThread(Action action)
        {
            if (Thread.CurrentThread == this.wordThread)
            {
                return this.RunInWordThread<Unit>(() => { action(); return null; });
            }
            return this.PostAction(action, ScheduleMode.MainThread, SchedulePriority.Normal);
        }

        public Task<T> RunInWordThread<T>(Func<T> f)
        {
            if (Thread.CurrentThread == this.wordThread)
            {
                try
                {
                    return Task.FromResult(f());
                }
                catch (Exception error)
                {
                    return Task.FromException<T>(error);
                }
            }
            Interlocked.Increment(ref this.tasksInProgress);
            Task<T> task = FSharpAsync.StartAsTask(this.execute(new SchedulerWorkflows.FuncAdapter<T>(f), this.getScheduler(ScheduleMode.MainThread)), null, null);
            return task.ContinueWith(new Func<Task<T>, Task<T>>(new SchedulerWorkflows.TaskCompletionDecrement<T> { @this = this }.Invoke)).Unwrap();
        }

        public Task PostAction(Action action, ScheduleMode mode, SchedulePriority priority)
        {
            Interlocked.Increment(ref this.tasksInProgress);
            Task<Unit> task = FSharpAsync.StartAsTask(this.execute(new SchedulerWorkflows.ActionUnitAdapter(action), this.getScheduler(mode)), null, null);
            return task.ContinueWith(new Func<Task<Unit>, Task<Unit>>(new SchedulerWorkflows.TaskCompletionDecrementUnit { @this = this }.Invoke)).Unwrap();
        }

        public bool ContainsUnfinishedTasks
        {
            get { return Volatile.Read(ref this.tasksInProgress) > 0; }
        }

        /// <summary>Starts the periodic jobs and the ticks that run the Word thread's work.</summary>
        public void Start()
        {
            SchedulerWorkflows.StartPeriodicJobs(this, null);
            this.mainThreadScheduler.Subscribe();
        }

        public void Stop()
        {
            SchedulerWorkflows.StopPeriodicJobs(this, null);
            this.mainThreadScheduler.Unsubscribe();
        }

        /// <summary>Shuts the work processor down once the work before it is done; does not wait for that.</summary>
        public void Dispose()
        {
            FSharpAsync.Start(ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new SchedulerWorkflows.PostShutdownDelay { @this = this }), null);
        }
    }
}
