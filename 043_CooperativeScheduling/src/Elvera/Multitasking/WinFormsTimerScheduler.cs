using System;
using System.Collections.Concurrent;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using CooperativeScheduling;
using Elvera.Logging;
using Microsoft.FSharp.Core;

namespace Elvera.Multitasking
{
    /// <summary>
    /// An IScheduler whose work runs at the ticks of a timer: each tick runs, on the thread that
    /// raised it, the work scheduled before that tick. Work runs only while the scheduler is
    /// subscribed to the ticks.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public class WinFormsTimerScheduler : IScheduler
    {
        internal ILoggerEx log;

        internal IObservable<EventArgs> timerTickObservable;

        internal FSharpRef<IDisposable> sub;

        internal ConcurrentQueue<FSharpFunc<Unit, Unit>> pending;

        public WinFormsTimerScheduler(IObservable<EventArgs> timerTickObservable)
        {
            this.log = Elvera.Logging.Logging.GetLogger<WinFormsTimerScheduler>();
            this.timerTickObservable = timerTickObservable;
            this.sub = new FSharpRef<IDisposable>(null);
            this.pending = new ConcurrentQueue<FSharpFunc<Unit, Unit>>();
        }

        internal void tickHandler(EventArgs args)
        {
            // Work scheduled while this tick runs waits for the next tick.
            int count = this.pending.Count;
            for (int i = 0; i < count; i++)
            {
                FSharpFunc<Unit, Unit> work;
                if (!this.pending.TryDequeue(out work))
                {
                    break;
                }
                work.Invoke(null);
            }
        }

        public void Subscribe()
        {
            TimerEventBridge.Subscribe(this, null);
        }

        public void Unsubscribe()
        {
            TimerEventBridge.Unsubscribe(this, null);
        }

        public DateTimeOffset Now
        {
            get { return DateTimeOffset.Now; }
        }

        public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action)
        {
            var subscription = new SingleAssignmentDisposable();
            this.pending.Enqueue(new TimerEventBridge.ScheduledAction<TState> { @this = this, state = state, schedule = action, subscription = subscription });
            return subscription;
        }

        public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            if (dueTime <= TimeSpan.Zero)
            {
                return this.Schedule(state, action);
            }
            return Scheduler.Default.Schedule(state, dueTime, (_, s) => this.Schedule(s, action));
        }

        public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            return this.Schedule(state, dueTime - this.Now, action);
        }
    }
}
