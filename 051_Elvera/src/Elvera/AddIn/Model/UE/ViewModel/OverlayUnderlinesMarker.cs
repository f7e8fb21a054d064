/*
 * Turns the current multirange alerts, plus the focused alert and sub-alert, into a flat list of
 * Correction rectangles and pushes that list to an overlay window. SetMultirangeAlerts stores a
 * filtered snapshot of alerts, while HighlightAlert and RemoveHighlight change the focus. Each of
 * these rebuilds the whole list through MapToCorrections on the dispatcher thread. The window is
 * created lazily on first use; in Outlook inline mode one window is shared by all instances
 * through a static field and rebound to each new office window. StartMarkAlerts and StopMarkAlerts
 * switch drawing on and off, and Dispose clears the window.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.AlertVisibility;
using Elvera.AddIn.Interfaces.MultiRangeAlerts;
using Elvera.AddIn.Interfaces.Office;
using Elvera.AddIn.Model.UE.View;
using Elvera.Batteries;
using Elvera.Logging;
using Elvera.Multitasking;

#endregion

namespace Elvera.AddIn.Model.UE.ViewModel
{
    /// <summary>
    ///     Shows alert underlines above document text.
    /// </summary>
    public class OverlayUnderlinesMarker : IXUnderlinesMarker, IDisposable
    {
        private readonly Dispatcher dispatcher;

        private readonly ILoggerEx log = Elvera.Logging.Logging.GetLogger<OverlayUnderlinesMarker>();
        private readonly IAlertVisibilityPriority alertVisibilityPriority;
        private readonly IOfficeWindow officeWindow;
        private readonly IDocumentSpecificTrackingClient tracking;

        private IAlert? focusedAlert;
        private ISubAlert? focusedSubAlert;
        /// <summary>
        /// Shared by every marker created for an Outlook inline window and created only once, so
        /// this window outlives individual markers; non-inline markers never use it.
        /// </summary>
        private static Lazy<IOverlayUnderlinesWindow>? overlayUnderlinesWindowOutlookInline;
        private readonly Lazy<IOverlayUnderlinesWindow> overlayUnderlinesWindow;
        /// <summary>
        /// Snapshot from the last SetMultirangeAlerts call, empty at first; every redraw reads it,
        /// so focus changes reuse it without new input.
        /// </summary>
        private IReadOnlyCollection<IMultirangeAlert> visibleMultirangeAlerts = new List<IMultirangeAlert>();

        /// <summary>
        ///     Creates an overlay underlines marker instance.
        /// </summary>
        public OverlayUnderlinesMarker(
            IAlertVisibilityPriority alertVisibilityPriority,
            ICurrentWindowProvider currentWindowProvider,
            SharedTimerWrapper sharedTimerWrapper,
            Dispatcher dispatcher,
            IDocumentTrackingProvider trackingProvider
        )
        {
            Guard.ArgumentNotNull(currentWindowProvider, nameof(currentWindowProvider));
            Guard.ArgumentNotNull(trackingProvider, nameof(trackingProvider));

            this.dispatcher = Guard.CheckIfNull(dispatcher, nameof(dispatcher));
            this.alertVisibilityPriority = Guard.CheckIfNull(alertVisibilityPriority, nameof(alertVisibilityPriority));

            officeWindow = currentWindowProvider.GetCurrentWindow();
            tracking = trackingProvider.GetTracking();

            using (log.DebugTraceMethod("OverlayUnderlinesMarker.ctor"))
            {
                // A null office window counts as not inline.
                bool isOutlookInline = officeWindow?.IsOutlookInline ?? false;

                if (isOutlookInline && overlayUnderlinesWindowOutlookInline == null)
                    overlayUnderlinesWindowOutlookInline = CreateOverlayUnderlinesWindow();

                overlayUnderlinesWindow = isOutlookInline
                    ? overlayUnderlinesWindowOutlookInline!
                    : CreateOverlayUnderlinesWindow();

                // If the shared window already exists, it is rebound to this instance's office
                // window, synchronously on the dispatcher thread.
                if (isOutlookInline && overlayUnderlinesWindow.IsValueCreated)
                    this.dispatcher.Invoke(
                        () => overlayUnderlinesWindow.Value.Reinitialize(officeWindow)
                    );
            }

            // The factory runs on the first Value access, which happens inside dispatcher.Invoke
            // calls; an OverlayWindow assigned before that point is used instead of a new
            // OverlayUnderlinesWindow.
            Lazy<IOverlayUnderlinesWindow> CreateOverlayUnderlinesWindow() =>
                new Lazy<IOverlayUnderlinesWindow>(() =>
                        OverlayWindow ?? new OverlayUnderlinesWindow(officeWindow, sharedTimerWrapper.TimerTick)
                );
        }

        /// <summary>
        /// Only takes effect if set before the window is first used; for the shared Outlook inline
        /// window, only the instance whose constructor created the Lazy is consulted.
        /// </summary>
        internal IOverlayUnderlinesWindow? OverlayWindow { get; set; }

        /// <summary>
        ///     Sets focused alert and underlining mode.
        /// </summary>
        /// <param name="selection">Focused alert and subalert.</param>
        private void SetFocusedCard(AlertSelection? selection)
        {
            focusedAlert = selection?.Alert;
            focusedSubAlert = selection?.SubAlert;

            // Corrections are computed inside the Invoke lambda, so the mapping runs on the
            // dispatcher thread and the caller waits until the window has the new list.
            dispatcher.Invoke(() => 
                    overlayUnderlinesWindow.Value.SetCorrections(
                        MapToCorrections(focusedAlert, focusedSubAlert, visibleMultirangeAlerts)
                    )
            );
        }

        /// <summary>
        /// Lookup order: the parent checking filter's name first, then the alert's own filter name,
        /// then a fallback of Yellow for non-critical alerts and Red for the rest.
        /// </summary>
        private static CorrectionColor GetOutcomeCorrectionColorOfAlert(IAlert alert)
        {
            if (OutcomeAppToCorrectionColor.TryGetValue(alert.CheckingFilter.GetParentCheckingFilter()?.ToString() ?? string.Empty, out CorrectionColor color))
                return color;

            if (OutcomeAppToCorrectionColor.TryGetValue(alert.CheckingFilter.ToString(), out color))
                return color;

            return alert.IsNonCritical ? CorrectionColor.Yellow : CorrectionColor.Red;
        }

        /// <summary>
        /// Keys are the OutcomeApp values as strings, matching the ToString results looked up in
        /// GetOutcomeCorrectionColorOfAlert; ToDictionary throws at type initialization if two
        /// entries share a name.
        /// </summary>
        private static readonly Dictionary<string, CorrectionColor> OutcomeAppToCorrectionColor = new[]
        {
            (OutcomeApp.Correctness, CorrectionColor.Correctness),
            (OutcomeApp.Clarity, CorrectionColor.Clarity),
            (OutcomeApp.Engagement, CorrectionColor.Engagement),
            (OutcomeApp.Delivery, CorrectionColor.Delivery),
            (OutcomeApp.StyleGuideAccuracy, CorrectionColor.StyleGuide),
            (OutcomeApp.OutcomePlagarism, CorrectionColor.OutcomePlagiarism)
        }.ToDictionary(tuple => tuple.Item1.ToString(), Tuples.Second);


        /// <summary>
        /// Completed alerts are always Green; the rest use the outcome color. Used for highlights,
        /// which include completed alerts.
        /// </summary>
        private static CorrectionColor GetCorrectionColorDefault(IAlert alert) => alert.IsCompleted switch
        {
            true => CorrectionColor.Green,
            false => GetOutcomeCorrectionColorOfAlert(alert)
        };

        /// <summary>
        /// Never yields Green; used for underlines, which skip completed alerts anyway.
        /// </summary>
        private static CorrectionColor GetCorrectionColorForOutlookInline(IAlert alert) =>
            GetOutcomeCorrectionColorOfAlert(alert);


        /// <summary>
        /// Two multirange alerts with the same tag start and end count as one region for grouping
        /// and blocking.
        /// </summary>
        private static (int, int) GetMultiRangeRange(IMultirangeAlert alert) => (alert.Context.TagStart, alert.Context.TagEnd);

        private static bool ExistsPosition(IAlertUnderline alert) => alert.PositionInfo != null;

        /// <summary>
        /// Ignored alerts are dropped unless completed: ignored and completed stays, ignored and
        /// open goes, and not ignored always stays.
        /// </summary>
        private static bool AlertNotDismissed(IAlert alert) => !alert.IsIgnored || alert.IsCompleted;

        private static Correction CreateCorrection(AlertPositionInfo positionInfo, CorrectionType type, CorrectionColor color)
        {
            var position = positionInfo.Position;
            return new Correction
            {
                X = position.X,
                Y = position.Y,
                Width = position.Width,
                Height = position.Height,
                Color = color,
                Type = type
            };
        }

        /// <summary>
        ///     Maps alert underlines to corrections structure.
        /// </summary>
        private IReadOnlyCollection<Correction> MapToCorrections(
            IAlert focusedAlert,
            ISubAlert? focusedSubAlert,
            IReadOnlyCollection<IMultirangeAlert> multirangeAlerts
        )
        {
            using var sample = DebugThreadUsageTracker.Measure();

            // Regions occupied by the focused alert's own ranges; other alerts on exactly the same
            // start and end lose their underline.
            var blockedRegions = new HashSet<(int start, int end)>();
            focusedAlert?.GetAllMultirangeAlerts().ToList().ForEach(ma => blockedRegions.Add(GetMultiRangeRange(ma)));

            // Sorted with the highest visibility priority first, using a comparer that also
            // receives the focused alert, so the ranking can depend on the focus.
            var visibilityGroup = multirangeAlerts
                .OrderByDescending(
                    Func.Self,
                    Comparer<IMultirangeAlert>.Create((x, y) => alertVisibilityPriority.VisibilityPriority(focusedAlert, x, y)))
                .ToList();
            // One survivor per identical range: GroupBy keeps the sorted order inside each group,
            // and Last takes the member that comes last in it. For example, three alerts on (10,
            // 15) sorted A, B, C leave only C eligible for an underline.
            var allowedOverlappingAlerts = visibilityGroup
                .GroupBy(GetMultiRangeRange)
                .Select(grouping => grouping.Last())
                .ToList();

            // An alert is underlined when its parent is not completed and one of three cases
            // holds: it is not the focused alert, its region is not blocked and it survived
            // grouping; it is the focused alert and no sub-alert is selected; or it is the focused
            // sub-alert. The == checks compare references. Caret-type positions never produce a
            // correction.
            IEnumerable<Correction> underlines = visibilityGroup
                .Where(ma => !ma.ParentAlert.IsCompleted)
                .Where(ma => !(ma == focusedAlert
                               || blockedRegions.Contains(GetMultiRangeRange(ma))
                               || !allowedOverlappingAlerts.Contains(ma))
                             || ma == focusedAlert && focusedSubAlert == null
                             || ma == focusedSubAlert)
                .SelectMany(ma => ma.PositionInfo
                                    .Where(position => position.Type != MarkerPlacementType.Caret)
                                    .Select(positionInfo => CreateCorrection(positionInfo, CorrectionType.Underline, GetCorrectionColorForOutlookInline(ma.ParentAlert))));

            // Highlights cover every range of the focused alert and of completed alerts, including
            // ranges excluded from underlining above; when HasFocusedHighlight is set, Word-type
            // positions are skipped.
            IEnumerable<Correction> highlights = visibilityGroup
                .Where(ma => ma.ParentAlert == focusedAlert || ma.ParentAlert.IsCompleted)
                .SelectMany(ma => ma.PositionInfo
                                    .Where(position => !ma.HasFocusedHighlight || position.Type != MarkerPlacementType.Word)
                                    .Select(positionInfo => CreateCorrection(positionInfo, CorrectionType.Highlight, GetCorrectionColorDefault(ma.ParentAlert))));

            // Underlines come first, then highlights; ToArray evaluates the deferred queries here,
            // still on the dispatcher thread.
            return underlines.Concat(highlights).ToArray();
        }
        
        public void SetMultirangeAlerts(IEnumerable<IMultirangeAlert> multirangeAlerts)
        {
            // Positionless and dismissed alerts are dropped and the result is copied to an array,
            // so later changes to the caller's sequence do not alter what redraws use.
            visibleMultirangeAlerts = multirangeAlerts
                .Where(x => ExistsPosition(x) && AlertNotDismissed(x.ParentAlert))
                .ToArray();

            // The current focus is kept, so replacing the alerts does not reset the highlighted
            // card.
            dispatcher.Invoke(() => 
                    overlayUnderlinesWindow.Value.SetCorrections(
                        MapToCorrections(focusedAlert, focusedSubAlert, visibleMultirangeAlerts)
                    )
            );
        }

        /// <summary>
        ///     Hides all underlines and shows them only for active alert.
        /// </summary>
        /// <param name="selection">Highlighted alert and subalert</param>
        public void HighlightAlert(AlertSelection selection) => SetFocusedCard(selection);

        /// <summary>
        /// Clearing the focus empties the blocked regions, so every visible open alert becomes
        /// eligible for an underline again.
        /// </summary>
        public void RemoveHighlight() => SetFocusedCard(null);


        public void StopMarkAlerts()
        {
            using (log.DebugTraceMethod("Hide overlayUnderlines engine"))
                dispatcher.Invoke(() => overlayUnderlinesWindow.Value.StopUE());
        }

        public void StartMarkAlerts()
        {
            using (log.DebugTraceMethod("Show overlayUnderlines engine"))
            {
                // The start and end metrics bracket the call; a failure in StartUE is logged and
                // swallowed, so the end metric is still recorded.
                tracking.Metrics.OpenDocumentMetrics.StartMarkAlerts();
                try
                {
                    dispatcher.Invoke(() => overlayUnderlinesWindow.Value.StartUE());
                }
                catch (Exception e)
                {
                    log.WarnException("Can't show overlayUnderlinesWindow", e);
                }

                tracking.Metrics.OpenDocumentMetrics.StartMarkAlertsEnd();
            }
        }

        public void Dispose()
        {
            using (log.DebugTraceMethod("Disposing overlayUnderlines engine"))
            {
                try
                {
                    // Focus is cleared and the alert snapshot emptied, so the window receives an
                    // empty correction list before it is stopped or closed.
                    SetFocusedCard(null);
                    SetMultirangeAlerts(new List<IMultirangeAlert>());
                    dispatcher.Invoke(() =>
                    {
                        // The Outlook inline window is shared through the static field and reused
                        // by later markers, so it is only stopped; any other window belongs to
                        // this instance and is closed.
                        if (officeWindow.IsOutlookInline)
                            overlayUnderlinesWindow.Value.StopUE();
                        else
                            overlayUnderlinesWindow.Value.Close();
                    });
                }
                catch (Exception e)
                {
                    // Failures during teardown are logged rather than rethrown.
                    log.WarnException("Can't close overlayUnderlinesWindow", e);
                }
            }
        }
    }
}
