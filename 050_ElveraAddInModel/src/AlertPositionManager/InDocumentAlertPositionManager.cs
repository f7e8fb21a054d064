/*
 * Computes where each visible alert's highlighted text sits vertically in the active Word window
 * and stores that in the alert's Top. UpdateAlertTopsYield drives the pass, UpdateAlertTop
 * compares old and new values, and GetAlertTop asks Word for the screen position. Alerts whose Top
 * changed are published together through AlertTopChanged. UpdateMultirangeAlertPos always returns
 * false, and AlertPositionChanged never emits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.MultiRangeAlerts;
using Elvera.Logging;
using NetOffice.WordApi;
using Range = NetOffice.WordApi.Range;

namespace Elvera.AddIn.Model.AlertPositionManager
{
    class InDocumentAlertPositionManager : IAlertPositionManager
    {
        private readonly ILoggerEx log = Elvera.Logging.Logging.GetLogger<InDocumentAlertPositionManager>();

        private readonly Subject<IEnumerable<IAlert>> alertTopChanged = new Subject<IEnumerable<IAlert>>();
        public IObservable<IEnumerable<IAlert>> AlertTopChanged => alertTopChanged;

        public IObservable<IEnumerable<IMultirangeAlert>> MultirangeAlertTopChanged { get; }

        public IObservable<Unit> AlertPositionChanged => Observable.Empty<Unit>();

        private readonly Func<Window> GetActiveWindow;
        private readonly IEnumerable<IMultirangeAlert> visibleAlerts;

        public InDocumentAlertPositionManager(Func<Window> getActiveWindow, IEnumerable<IMultirangeAlert> visibleAlerts)
        {
            GetActiveWindow = getActiveWindow;
            this.visibleAlerts = visibleAlerts;
        }

        /// <summary>
        /// This is a lazy iterator, so nothing runs until the caller enumerates it. The window is
        /// disposed before the single Unit is yielded. ToList makes every UpdateAlertTop call run
        /// before anything is published.
        /// </summary>
        public IEnumerable<Unit> UpdateAlertTopsYield(int visibleRangeStart, int visibleRangeEnd)
        {
            using (var wnd = GetActiveWindow())
            {
                var updatedAlerts = visibleAlerts
                    .Select(a => a.ParentAlert)
                    .Where(a => UpdateAlertTop(visibleRangeStart, visibleRangeEnd, a, wnd))
                    .ToList();

                // Subscribers are notified only when at least one alert's Top actually changed.
                if (updatedAlerts.Count > 0)
                {
                    alertTopChanged.OnNext(updatedAlerts);
                }
            }
            yield return Unit.Default;
        }

        public bool UpdateAlertTop(int visibleRangeStart, int visibleRangeEnd, IAlert alert, Window window = null)
        {
            // Returns false when no window is available.
            if ((window ?? GetActiveWindow()) == null) return false;
            var alertTop = GetAlertTop(visibleRangeStart, visibleRangeEnd, alert, window);
            // A value of -1 means off-screen or unavailable. An alert scrolling out of view
            // changes its Top to -1, and that counts as an update.
            if (alertTop != alert.Top)
            {
                alert.Top = alertTop;
                return true;
            }
            return false;
        }

        public bool UpdateMultirangeAlertPos(int visibleRangeStart, int visibleRangeEnd, IMultirangeAlert multirangeAlert, Window window = null)
        {
            return false;
        }

        private int GetAlertTop(int visibleRangeStart, int visibleRangeEnd, IAlert alert, Window window)
        {
            try
            {
                Range range = XAlertTag.GetHighlightRange(alert);
                if (range != null)
                {
                    int alertStart = range.Start;
                    // For example, with visible range 100..500, an alert starting at 520 returns
                    // -1.
                    if (alertStart < visibleRangeStart || alertStart > visibleRangeEnd)
                    {
                        return -1;
                    }

                    var wnd = window ?? GetActiveWindow();
                    if (wnd == null) return -1;

                    // The duplicate is collapsed to the range's start so GetPoint measures the
                    // first character. The using block releases the COM range.
                    using (var start = range.Duplicate)
                    {
                        start.End = alertStart;
                        wnd.GetPoint(out _, out var start_y, out _, out _, start);
                        return start_y;
                    }
                }

                return -1;
            }
            catch (Exception ex)
            {
                // Any failure from Word is logged at debug level and treated as off-screen (-1).
                log.DebugException("Can't get GetAlertTop", ex);
                return -1;
            }
        }

        public void OnAlertPositionChanged()
        {
        }

        public void Dispose()
        {
            // After this call, OnNext on the subject throws ObjectDisposedException, so
            // UpdateAlertTopsYield must not publish after Dispose.
            alertTopChanged.Dispose();
        }

        public void SetWdDontUseHTMLParagraphAutoSpacing(bool value) 
        { }
    }
}
