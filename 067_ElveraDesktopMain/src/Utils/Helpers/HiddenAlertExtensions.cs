using System.Collections.Generic;
using System.Linq;
using Elvera.Domain.Models.Suggestions;

namespace Elvera.Desktop.Main.Utils.Helpers
{
    /// <summary>
    /// The alerts the user's plan hides, counted for the upgrade cards.
    /// </summary>
    public static class HiddenAlertExtensions
    {
        /// <summary>
        /// How many hidden alerts of each category there are.
        /// </summary>
        public static IReadOnlyList<GroupedAlerts> ToGroupedAlerts(this IEnumerable<HiddenAlert> hiddenAlerts) =>
            hiddenAlerts
                .GroupBy(alert => ToOutcome(alert.Fields.LayoutGroup))
                .Select(group => new GroupedAlerts(group.Key, group.Count()))
                .ToList();

        /// <summary>
        /// How many hidden alerts each card layout group has, as the upgrade page is told.
        /// </summary>
        public static IReadOnlyDictionary<string, int> ToGroupedLensAlerts(this IEnumerable<HiddenAlert> hiddenAlerts) =>
            hiddenAlerts
                .GroupBy(alert => alert.Fields.LayoutGroup ?? "")
                .ToDictionary(group => group.Key, group => group.Count());

        private static OutcomeKind ToOutcome(string layoutGroup)
        {
            switch (layoutGroup?.ToLowerInvariant())
            {
                case "clarity": return OutcomeKind.ClarityMisc;
                case "engagement": return OutcomeKind.EngagementMisc;
                case "tone":
                case "delivery": return OutcomeKind.DeliverabilityMisc;
                case "formatting": return OutcomeKind.FormattingMisc;
                default: return OutcomeKind.CorrectnessMisc;
            }
        }
    }
}
