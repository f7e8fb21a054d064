/*
 * Works out, for each visible alert, how far down the active Word window the first character of
 * its highlighted text sits, and publishes the alerts whose value changed. UpdateAlertTopsYield
 * passes each alert in the shared sorted collection to UpdateAlertTop, which gets the new value
 * from GetAlertTop through Window.GetPoint. Alerts outside the given character range, or without a
 * highlight, get -1. Changed alerts go out as one batch on AlertTopChanged, while
 * AlertPositionChanged completes at once without emitting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Elvera.AddIn.Interfaces;
using Elvera.Logging;
using Word = NetOffice.WordApi;

namespace Elvera.AddIn.Model
{
    internal class InDocumentAlertPositionManager : IAlertPositionManager
    {
        private readonly ILoggerEx log = Elvera.Logging.Logging.GetLogger<InDocumentAlertPositionManager>();
        private readonly Func<Word.Window> GetActiveWindow;
        /// <summary>
        /// Each item is cast to XAlert in UpdateAlertTopsYield, so an item of any other type throws
        /// InvalidCastException there.
        /// </summary>
        private readonly SortedAlertCollection visibleAlerts;

        private readonly Subject<IEnumerable<IAlert>> alertTopChanged = new Subject<IEnumerable<IAlert>>();

        public IObservable<IEnumerable<IAlert>> AlertTopChanged
        {
            get { return this.alertTopChanged; }
        }

        public IObservable<Unit> AlertPositionChanged
        {
            get { return Observable.Empty<Unit>(); }
        }

        public InDocumentAlertPositionManager(
            Func<Word.Window> getActiveWindow,
            SortedAlertCollection visibleAlerts)
        {
            this.GetActiveWindow = getActiveWindow;
            this.visibleAlerts = visibleAlerts;
        }

        /// <summary>
        /// As an iterator, nothing here runs until the caller starts enumerating the result.
        /// </summary>
        public IEnumerable<Unit> UpdateAlertTopsYield(int visibleRangeStart, int visibleRangeEnd)
        {
            using (var wnd = this.GetActiveWindow())
            {
                // ToList runs the side-effecting filter while the window is still undisposed;
                // every alert is updated, and only the changed ones are kept.
                var changedAlerts = visibleAlerts.Where(
                    a => this.UpdateAlertTop(visibleRangeStart, visibleRangeEnd, (XAlert)a, wnd)).ToList();

                if (changedAlerts.Count > 0)
                {
                    alertTopChanged.OnNext(changedAlerts);
                }
            }
            yield return Unit.Default;
        }

        public bool UpdateAlertTop(int visibleRangeStart, int visibleRangeEnd, XAlert alert, Word.Window window = null)
        {
            if ((window ?? this.GetActiveWindow()) == null)
                return false;

            var value = this.GetAlertTop(visibleRangeStart, visibleRangeEnd, alert, window);
            // Example: Top is 120 and the alert scrolls out of range, so value is -1. Top becomes
            // -1 and true is returned, so alerts that leave view are reported too.
            if (value != alert.Top)
            {
                alert.Top = value;
                return true;
            }
            return false;
        }

        private int GetAlertTop(int visibleRangeStart, int visibleRangeEnd, IAlert alert, Word.Window window)
        {
            try
            {
                var highlightRange = XAlertTag.GetHighlightRange(alert);
                if (highlightRange != null)
                {
                    var startPosition = highlightRange.Start;

                    // Both bounds are inclusive: start 50 with range 0..40 gives -1.
                    if (startPosition < visibleRangeStart || startPosition > visibleRangeEnd)
                    {
                        return -1;
                    }

                    var wnd = window ?? this.GetActiveWindow();
                    if (wnd == null)
                        return -1;

                    // The copy is collapsed to its start so GetPoint measures the first character
                    // rather than the whole highlight.
                    using (var startRange = highlightRange.Duplicate)
                    {
                        startRange.End = startPosition;
                        int left, top, width, height;
                        wnd.GetPoint(out left, out top, out width, out height, startRange);
                        return top;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and treated as not visible.
                log.DebugException("Can't get GetAlertTop", ex);
                return -1;
            }
            return -1;
        }

        public void OnAlertPositionChanged()
        {

        }

        public void Dispose()
        {
            this.alertTopChanged.Dispose();
        }

        public void SetWdDontUseHTMLParagraphAutoSpacing(bool value)
        {
        }
    }
}
