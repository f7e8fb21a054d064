/*
 * Connects a Windows Forms timer's Tick event to Rx and to a WinFormsTimerScheduler's tick
 * handler. TickEventSource starts the timer and wraps Tick as an IObservable, using three
 * closures: one adds a handler, one removes it, and one builds the handler. Subscribe and
 * Unsubscribe share the scheduler's mutable sub cell, so at most one subscription is held at a
 * time. That subscription sends each timerTickObservable notification through TickForwarder to
 * tickHandler. TimerStopAction stops the timer, and ScheduledAction runs a schedule function later
 * unless it was cancelled first.
 */
using System;

namespace CooperativeScheduling {
    internal static partial class TimerEventBridge {
        /// <summary>
        /// Add-handler closure given to CreateEvent: each observer subscription attaches its
        /// delegate to the timer's Tick. It returns null because that is how F# unit is
        /// represented.
        /// </summary>
        [Serializable]
        internal sealed class TickSubscriber : Microsoft.FSharp.Core.FSharpFunc<EventHandler, Microsoft.FSharp.Core.Unit> {
            public System.Windows.Forms.Timer timer;
            [System.Diagnostics.DebuggerNonUserCode()]
            internal TickSubscriber(System.Windows.Forms.Timer timer) {
                this.timer = timer;
            }
            
            public override Microsoft.FSharp.Core.Unit Invoke(EventHandler eventDelegate) {
                timer.Tick += eventDelegate;
                return null;
            }
        }
        
        /// <summary>
        /// Remove-handler counterpart of TickSubscriber, used when an observer subscription is
        /// disposed. Removing a delegate that is not attached leaves Tick unchanged.
        /// </summary>
        [Serializable]
        internal sealed class TickUnsubscriber : Microsoft.FSharp.Core.FSharpFunc<EventHandler, Microsoft.FSharp.Core.Unit> {
            public System.Windows.Forms.Timer timer;
            [System.Diagnostics.DebuggerNonUserCode()]
            internal TickUnsubscriber(System.Windows.Forms.Timer timer) {
                this.timer = timer;
            }
            
            public override Microsoft.FSharp.Core.Unit Invoke(EventHandler eventDelegate) {
                timer.Tick -= eventDelegate;
                return null;
            }
        }
        
        /// <summary>
        /// Holds a curried sender-then-args callback so it can be bound as an EventHandler. Invoke
        /// passes both arguments in a single InvokeFast call instead of applying them one at a
        /// time.
        /// </summary>
        [Serializable()]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet=System.Runtime.InteropServices.CharSet.Auto)]
        [System.Runtime.CompilerServices.SpecialName()]
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Closure)]
        internal sealed class EventHandlerAdapter {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Microsoft.FSharp.Core.FSharpFunc<object, Microsoft.FSharp.Core.FSharpFunc<EventArgs, Microsoft.FSharp.Core.Unit>> callback;
            public  EventHandlerAdapter(Microsoft.FSharp.Core.FSharpFunc<object, Microsoft.FSharp.Core.FSharpFunc<EventArgs, Microsoft.FSharp.Core.Unit>> callback) {
                this.callback = callback;
            }
            
            internal void Invoke(object delegateArg0, EventArgs delegateArg1) {
                Microsoft.FSharp.Core.FSharpFunc<object, EventArgs>.InvokeFast<Microsoft.FSharp.Core.Unit>(this.callback, delegateArg0, delegateArg1);
            }
        }
        
        /// <summary>
        /// Handler-building closure given to CreateEvent. Each callback gets a new
        /// EventHandlerAdapter whose Invoke has the standard (sender, EventArgs) signature that
        /// Tick expects.
        /// </summary>
        [Serializable]
        internal sealed class EventHandlerFactory : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.FSharpFunc<object, Microsoft.FSharp.Core.FSharpFunc<EventArgs, Microsoft.FSharp.Core.Unit>>, EventHandler> {
            [System.Diagnostics.DebuggerNonUserCode()]
            internal EventHandlerFactory() {
            }
            
            public override EventHandler Invoke(Microsoft.FSharp.Core.FSharpFunc<object, Microsoft.FSharp.Core.FSharpFunc<EventArgs, Microsoft.FSharp.Core.Unit>> callback) {
                return new EventHandler(new EventHandlerAdapter(callback).Invoke);
            }
        }
        
        /// <summary>
        /// Closure that starts the timer and exposes its Tick as an observable. Each Invoke starts
        /// the timer again and returns a new wrapper over the same Tick event.
        /// </summary>
        [Serializable()]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet=System.Runtime.InteropServices.CharSet.Auto)]
        [System.Runtime.CompilerServices.SpecialName()]
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Closure)]
        internal sealed class TickEventSource {
            public System.Windows.Forms.Timer timer;
            public Elvera.Logging.ILoggerEx log;
            public  TickEventSource(System.Windows.Forms.Timer timer, Elvera.Logging.ILoggerEx log) {
                this.timer = timer;
                this.log = log;
            }
            
            internal IObservable<EventArgs> Invoke() {
                this.log.Debug<string>("STARTING TIMER");
                System.Windows.Forms.Timer timer = this.timer;
                // The timer starts before any observer is attached, so ticks raised before the
                // first subscription reach no handler.
                timer.Start();
                return Microsoft.FSharp.Core.CompilerServices.RuntimeHelpers.CreateEvent<EventHandler, EventArgs>(new TickSubscriber(timer), new TickUnsubscriber(timer), new EventHandlerFactory());
            }
        }
        
        /// <summary>
        /// Stops the timer but detaches no Tick handlers, so attached handlers fire again if the
        /// timer is restarted.
        /// </summary>
        [Serializable()]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet=System.Runtime.InteropServices.CharSet.Auto)]
        [System.Runtime.CompilerServices.SpecialName()]
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Closure)]
        internal sealed class TimerStopAction {
            public System.Windows.Forms.Timer timer;
            public Elvera.Logging.ILoggerEx log;
            public  TimerStopAction(System.Windows.Forms.Timer timer, Elvera.Logging.ILoggerEx log) {
                this.timer = timer;
                this.log = log;
            }
            
            internal void Invoke() {
                this.log.Debug<string>("STOPPING TIMER");
                this.timer.Stop();
            }
        }
        
        /// <summary>
        /// Safe to repeat: the first call disposes the stored subscription and clears the cell, and
        /// any later call only logs that it is already unsubscribed.
        /// </summary>
        internal static void Unsubscribe(Elvera.Multitasking.WinFormsTimerScheduler @this, Microsoft.FSharp.Core.Unit unit) {
            Elvera.Multitasking.WinFormsTimerScheduler scheduler = @this;
            scheduler.log.Debug<string>("unsubscribing");
            IDisposable sub = scheduler.sub.contents;
            if (sub != null) {
                sub.Dispose();
                // Clearing the cell after disposing lets a later Subscribe pass its null check and
                // attach again.
                scheduler.sub.contents = null;
                scheduler.log.Debug<string>("unsubscribed");
            }
            else {
                scheduler.log.Debug<string>("!!! already unsubscribed");
            }
        }
        
        /// <summary>
        /// Keeps at most one subscription in scheduler.sub. A second call while one exists only
        /// logs and keeps the existing subscription.
        /// </summary>
        internal static void Subscribe(Elvera.Multitasking.WinFormsTimerScheduler @this, Microsoft.FSharp.Core.Unit unit) {
            Elvera.Multitasking.WinFormsTimerScheduler scheduler = @this;
            scheduler.log.Debug<string>("subscribing");
            if (scheduler.sub.contents != null) {
                scheduler.log.Debug<string>("!!! already subscribed");
            }
            else {
                // Scheduler.Immediate runs each notification synchronously on the thread that
                // produced it. The IDisposable returned is stored so Unsubscribe can end the
                // subscription.
                scheduler.sub.contents = System.Reactive.Linq.Observable.ObserveOn<EventArgs>(scheduler.timerTickObservable, System.Reactive.Concurrency.Scheduler.Immediate).Subscribe(new Action<EventArgs>(new TickForwarder(scheduler).Invoke));
                scheduler.log.Debug<string>("subscribed");
            }
        }
        
        /// <summary>
        /// Deferred action that runs a schedule function with this scheduler as the IScheduler.
        /// Disposing the subscription before Invoke runs cancels the work. Otherwise the result is
        /// assigned to subscription, so disposing it later disposes the scheduled work. A
        /// SingleAssignmentDisposable accepts only one assignment, so each instance must run at
        /// most once.
        /// </summary>
        [Serializable]
        internal sealed class ScheduledAction<TState> : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> {
            public Elvera.Multitasking.WinFormsTimerScheduler @this;
            public TState state;
            public Func<System.Reactive.Concurrency.IScheduler, TState, IDisposable> schedule;
            public System.Reactive.Disposables.SingleAssignmentDisposable subscription;
            public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Core.Unit unitVar0) {
                // A disposed subscription means the work was cancelled, so nothing is scheduled
                // and unit is returned.
                if (!this.subscription.IsDisposed) {
                    this.subscription.Disposable = this.schedule(this.@this, this.state);
                    return null;
                }
                else {
                    return null;
                }
            }
        }
        
        [Serializable()]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet=System.Runtime.InteropServices.CharSet.Auto)]
        [System.Runtime.CompilerServices.SpecialName()]
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Closure)]
        internal sealed partial class TickForwarder {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Elvera.Multitasking.WinFormsTimerScheduler @this;
            [System.Diagnostics.DebuggerNonUserCode()]
            internal TickForwarder(Elvera.Multitasking.WinFormsTimerScheduler @this) {
                this.@this = @this;
            }
            internal void Invoke(EventArgs delegateArg0) {
                // Passes the tick's EventArgs straight on, synchronously, on the thread that
                // raised the notification.
                this.@this.tickHandler(delegateArg0);
            }
        }
    }
}
