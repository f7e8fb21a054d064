/*
 * Detects when an Office window is being moved, resized or scrolled, and exposes that as a boolean
 * observable that falls back to false after half a second of quiet. InitNativeWindowEvents reads
 * the three handles supplied by a subclass on the dispatcher scheduler, retrying while any of them
 * is zero. It then wraps each handle in a WndProcOverrideNativeWindow and subscribes to its
 * position or scroll events. Every subscription goes into one CompositeDisposable, so Dispose
 * releases the wrappers and also stops pending retries and throttles.
 */
using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Elvera.AddIn.Interfaces;
using Elvera.Batteries;
using Elvera.Logging;
using JetBrains.Annotations;

namespace Elvera.AddIn.Connect.OfficeWindow
{
    public abstract class BaseWindow : IScrollOrPositionChangingOfficeWindow
    {
        /// <inheritdoc />
        public abstract IntPtr Hwnd { get; }

        /// <inheritdoc />
        public abstract IntPtr TextAreaHwnd { get; }

        /// <inheritdoc />
        public abstract IntPtr VScrollHwnd { get; }

        private readonly IScheduler dispatcherScheduler;
        [NotNull] private readonly ILoggerEx log = Logging.Logging.GetLogger<BaseWindow>();
        private readonly System.Reactive.Disposables.CompositeDisposable compositeDisposable = new System.Reactive.Disposables.CompositeDisposable();
        /// <summary>
        /// Shared flag that each event source sets to true and each throttled subscription resets
        /// to false; the sources write to it independently of one another.
        /// </summary>
        private readonly ObservableProperty<bool> scrollOrPositionChanging = new ObservableProperty<bool>(false, true);
        /// <summary>
        /// These wrappers stay null until all three handles are non-zero, which is why Dispose uses
        /// null-conditional calls.
        /// </summary>
        private WndProcOverrideNativeWindow parentNativeWindow;
        private WndProcOverrideNativeWindow textAreaNativeWindow;
        private WndProcOverrideNativeWindow scrollNativeWindow;

        /// <inheritdoc />
        public IObservableProperty<bool> ScrollOrPositionChanging => scrollOrPositionChanging;

        internal BaseWindow(IScheduler dispatcherScheduler)
        {
            this.dispatcherScheduler = dispatcherScheduler.CheckIfNull(nameof(dispatcherScheduler));
        }

        /// <inheritdoc />
        public virtual void Dispose()
        {
            parentNativeWindow?.ReleaseHandle();
            textAreaNativeWindow?.ReleaseHandle();
            scrollNativeWindow?.ReleaseHandle();
            compositeDisposable.Dispose();
        }

        /// <summary>
        /// Must be called once the subclass can answer the handle properties. The startup
        /// subscription is stored so that a Dispose before the handles arrive also cancels the
        /// retries.
        /// </summary>
        internal void InitNativeWindowEvents()
        {
            using (log.DebugTraceMethod())
            {
                var startupSubscription = GetWindowHandlersWithRetries()
                    .Subscribe(handlers =>
                    {
                        var (parentNativeHandler, textAreaNativeHandler, vScrollNativeHandler) = handlers;
                        SubscribeToNativeWindowEvents(parentNativeHandler, textAreaNativeHandler, vScrollNativeHandler);
                    });
                compositeDisposable.Add(startupSubscription);
            }
        }

        /// <summary>
        /// If the retries run out, Catch yields an all-zero tuple instead of an error. The
        /// subscriber still runs, and SubscribeToNativeWindowEvents skips that tuple.
        /// </summary>
        private IObservable<(IntPtr, IntPtr, IntPtr)> GetWindowHandlersWithRetries()
        {
            // Window handles could be zero if a window is not properly initialized yet.
            // To wait for a proper initialization we retry several times.
            return Observable.Return(Unit.Default)
                .ObserveOn(dispatcherScheduler)
                .Select(_ =>
                {
                    var parentNativeHandler = Hwnd;
                    var textAreaNativeHandler = TextAreaHwnd;
                    var vScrollNativeHandler = VScrollHwnd;
                    
                    // Throwing turns a zero handle into an error, so the retry operator runs the
                    // Select again. The operator is given 5 as its count and a fixed 300 ms delay
                    // for every attempt.
                    if (parentNativeHandler == IntPtr.Zero || textAreaNativeHandler == IntPtr.Zero || vScrollNativeHandler == IntPtr.Zero)
                    {
                        log.Debug($"InitNativeWindowEvents. Handler is null. Retry. hwnd = {parentNativeHandler}; textAreaHwnd = {textAreaNativeHandler}; vScrollHwnd = {vScrollNativeHandler}");
                        throw new Exception("Native Windows Handler is null");
                    }

                    return (parentNativeHandler, textAreaNativeHandler, vScrollNativeHandler);
                })
                .RetryWithBackoffStrategy(
                    5,
                    retryAttempt => TimeSpan.FromMilliseconds(300))
                .Catch(Observable.Return<(IntPtr, IntPtr, IntPtr)>((IntPtr.Zero, IntPtr.Zero, IntPtr.Zero)));
        }

        private void SubscribeToNativeWindowEvents(IntPtr hwnd, IntPtr textAreaHwnd, IntPtr vScrollHwnd)
        {
            // Zeros arrive here only from the fallback in GetWindowHandlersWithRetries. Nothing is
            // hooked and the flag stays false.
            if (hwnd == IntPtr.Zero || textAreaHwnd == IntPtr.Zero || vScrollHwnd == IntPtr.Zero)
            {
                log.Debug($"InitNativeWindowEvents. Skip. Handler is null. hwnd = {hwnd}; textHwnd = {textAreaHwnd}; scrollHwnd = {vScrollHwnd}");
                return;
            }
            
            parentNativeWindow = new WndProcOverrideNativeWindow(hwnd);
            SubscribeToNativeWindowObservable(parentNativeWindow.WindowPositionChanged);

            textAreaNativeWindow = new WndProcOverrideNativeWindow(textAreaHwnd);
            SubscribeToNativeWindowObservable(textAreaNativeWindow.WindowPositionChanged);

            scrollNativeWindow = new WndProcOverrideNativeWindow(vScrollHwnd);
            // StartWith together with Buffer(2, 1) pairs each scroll event with the one before it;
            // the first real event is paired with a default value. Only a change of position at
            // equal page size counts as scrolling. For example, (page 20, pos 0) then (page 20,
            // pos 5) sets the flag, while (page 20, pos 5) then (page 30, pos 5) does not,
            // although the throttled reset still fires.
            compositeDisposable.Add(scrollNativeWindow.ScrollPositionChanged
                .DistinctUntilChanged()
                .StartWith(default(ScrollPositionChangedArgs))
                .Buffer(2, 1)
                .Do(events =>
                {
                    var originalScrollEvt = events[0];
                    var scrollEvtToCheckIfWasChanged = events[1];

                    if (originalScrollEvt.PageSize == scrollEvtToCheckIfWasChanged.PageSize
                        && originalScrollEvt.ScrollPosition != scrollEvtToCheckIfWasChanged.ScrollPosition)
                    {
                        // Start throttling
                        scrollOrPositionChanging.Set(true);
                    }
                })
                .Throttle(TimeSpan.FromSeconds(0.5)) // After throttling, reset the flag
                .Subscribe(_ => scrollOrPositionChanging.Set(false)));
            log.Debug($"InitNativeWindowEvents. Connected. hwnd = {hwnd}; textHwnd = {textAreaHwnd}; scrollHwnd = {vScrollHwnd}");
        }

        /// <summary>
        /// Any window event sets the flag at once. Throttle emits only after 0.5 s with no further
        /// events, so a burst of moves keeps the flag true until the burst ends.
        /// </summary>
        private void SubscribeToNativeWindowObservable(IObservable<Unit> windowEventObservable)
        {
            compositeDisposable.Add(windowEventObservable
                .Do(_ => scrollOrPositionChanging.Set(true)) // Start throttling
                .Throttle(TimeSpan.FromSeconds(0.5)) // After throttling, reset the flag
                .Subscribe(_ => scrollOrPositionChanging.Set(false)));
        }
    }
}
