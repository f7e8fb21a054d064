using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Windows.Forms;
using CooperativeScheduling;
using Elvera.Logging;
using Microsoft.FSharp.Core;

namespace Elvera.Multitasking
{
    /// <summary>
    /// One WinForms timer shared by its subscribers. The timer starts with the first subscriber
    /// and stops when the last one leaves; both happen on the given (dispatcher) scheduler, whose
    /// thread runs the timer's ticks.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public class SharedTimerWrapper
    {
        internal ILoggerEx log;

        internal IObservable<EventArgs> timerTick;

        public SharedTimerWrapper(Timer timer, IScheduler scheduler)
        {
            this.log = Elvera.Logging.Logging.GetLogger<SharedTimerWrapper>();
            this.timerTick = Observable.Defer(new Func<IObservable<EventArgs>>(new TimerEventBridge.TickEventSource(timer, this.log).Invoke))
                .Finally(new Action(new TimerEventBridge.TimerStopAction(timer, this.log).Invoke))
                .SubscribeOn(scheduler)
                .Publish()
                .RefCount();
        }

        public IObservable<EventArgs> TimerTick
        {
            get { return this.timerTick; }
        }
    }
}
