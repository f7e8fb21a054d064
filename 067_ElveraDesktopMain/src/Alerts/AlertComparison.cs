/*
 * Compares, orders and filters renderable alerts, each either a text alert or a super alert built
 * from sub-alerts. Range equality dispatches on the kinds of both alerts and returns false when
 * the kinds differ. The location comparison applies flag-based priorities before it falls back to
 * position. The visibility check feeds the closest-to-selection lookup.
 */
using System.Collections.Generic;
using System.Linq;
using Elvera.Common.Data;
using Elvera.Desktop.Main.Alerts.SuperAlerts;
using Elvera.Domain.Models.Suggestions;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;

namespace Elvera.Desktop.Main.Alerts
{
    public static class AlertComparison
    {
        public static bool CompareRanges(RenderableAlert first, RenderableAlert second) =>
            first.Match(
                textAlertFirst => second.Match(
                    textAlertSecond => BAreRangesEqual(textAlertFirst, textAlertSecond),
                    _ => false),
                superAlertFirst => second.Match(
                    _ => false,
                    superAlertSecond => BAreRangesEqual(superAlertFirst, superAlertSecond)));

        /// <summary>
        /// Begin must be Some on the first alert, and its IsSome must match the second's, so both
        /// Begins are present. Both Ends must also be present, so two alerts that both lack a range
        /// compare unequal.
        /// </summary>
        internal static bool BAreRangesEqual(TextAlert firstAlert, TextAlert secondAlert) =>
            firstAlert.Begin.IsSome &&
                firstAlert.Begin.IsSome == secondAlert.Begin.IsSome &&
                firstAlert.End.IsSome &&
                secondAlert.End.IsSome &&
                firstAlert.Begin.Value() == secondAlert.Begin.Value() &&
                firstAlert.End.Value() == secondAlert.End.Value();

        /// <summary>
        /// Both lists are sorted by start before pairing, so [5-8, 1-3] equals [1-3, 5-8]. The
        /// count check comes first because Zip stops at the shorter list.
        /// </summary>
        internal static bool BAreRangesEqual(SuperAlert firstAlert, SuperAlert secondAlert) =>
            firstAlert.SubAlerts.Count == secondAlert.SubAlerts.Count &&
            firstAlert.SubAlerts
                .OrderBy(x => x.HighlightRange.Start)
                .Zip(secondAlert.SubAlerts.OrderBy(x => x.HighlightRange.Start))
                .All(pair => pair.Item1.HighlightRange.Start == pair.Item2.HighlightRange.Start &&
                    pair.Item1.HighlightRange.End == pair.Item2.HighlightRange.End);

        /// <summary>
        /// A negative result puts a first. Alerts with IsStandWithUkraine lead, and non-inline
        /// free-premium alerts trail. Then location ascends (10 vs 4 gives 6, so b first), then
        /// shorter length.
        /// </summary>
        public static int CompareAlertsByLocation(RenderableAlert a, RenderableAlert b)
        {
            if (a.Fields.IsStandWithUkraine != b.Fields.IsStandWithUkraine)
            {
                return a.Fields.IsStandWithUkraine ? -1 : 1;
            }

            if ((a.Fields.IsFreePremium && !a.Fields.IsInlineFreePremium) !=
                (b.Fields.IsFreePremium && !b.Fields.IsInlineFreePremium))
            {
                return a.Fields.IsFreePremium && !a.Fields.IsInlineFreePremium ? 1 : -1;
            }

            if (a.Location != b.Location)
            {
                return a.Location - b.Location;
            }
            return a.Length - b.Length;
        }

        /// <summary>
        /// A text alert's highlight must lie within the inclusive bounds. For a super alert only
        /// its first sub-alert is checked, and an empty list gives false.
        /// </summary>
        public static bool HighlightIsInRange(this RenderableAlert alert, Elvera.Common.Data.Range visibleRange)
        {
            bool IsHighlightInVisibleRange(Elvera.Common.Data.Range highlightRange)
            {
                return highlightRange.Start >= visibleRange.Start && highlightRange.End <= visibleRange.End;
            }

            bool IsSubAlertInVisibleRange(SubAlert subAlert)
            {
                return IsHighlightInVisibleRange(subAlert.HighlightRange);
            }

            return alert.Match(
                textAlert => IsHighlightInVisibleRange(textAlert.HighlightRange),
                superAlert => superAlert.SubAlerts.HeadOrNone().Any(IsSubAlertInVisibleRange));
        }

        /// <summary>
        /// Alerts without a first highlight range rank as int.MinValue and come first. The stable
        /// sort keeps input order on ties, and the result is None when no alert is visible.
        /// </summary>
        public static Option<RenderableAlert> GetClosestToSelectionAlert(
            IEnumerable<RenderableAlert> alertsCollection, Elvera.Common.Data.Range selectionRange, Elvera.Common.Data.Range visibleRange)
        {
            return alertsCollection
                .Where(alert => alert.HighlightIsInRange(visibleRange))
                .OrderBy(item => item.FirstHighlightRange.Match(x =>
                    x.DistanceWith(selectionRange), int.MinValue)).HeadOrNone();
        }
    }
}
