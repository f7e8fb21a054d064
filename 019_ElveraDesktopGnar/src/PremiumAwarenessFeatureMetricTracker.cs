/*
 * Counts shows and clicks of the get-premium button, each tagged with an upgrade-hook name and
 * slot derived from where the button appeared. The static constructor maps every
 * PremiumAwarenessFeatureMetric value to an event-count Metric. Both public methods build their
 * label set through GetUphookLabels before calling the inherited Report.
 */
namespace Elvera.Desktop.Gnar
{
    using System;
    using System.Collections.Generic;
    using Elvera.Services.Felog.Femetrics;

    /// <summary>
    /// Tracks premium awareness feature metrics.
    /// Format of metric names: "WindowsExtension_$metricName".
    /// </summary>
    internal class PremiumAwarenessFeatureMetricTracker : EventCountMetricTrackerBase<PremiumAwarenessFeatureMetric>
    {
        /// <summary>
        /// Keys under which GetUphookLabels stores the hook name and the hook slot.
        /// </summary>
        private static readonly string UpgradeHookNameLabel = "upgradeHookName";
        private static readonly string UpgradeHookSlotLabel = "upgradeHookSlot";

        private static readonly Dictionary<PremiumAwarenessFeatureMetric, Metric> _metrics;

        static PremiumAwarenessFeatureMetricTracker()
        {
            _metrics = new Dictionary<PremiumAwarenessFeatureMetric, Metric>();

            foreach (var type in Enum.GetValues(typeof(PremiumAwarenessFeatureMetric)))
            {
                // Uses the attribute-supplied metric name when ToMetricNameString returns a
                // non-empty string, and falls back to the enum member name otherwise; either way
                // the next step adds the WindowsExtension_ prefix.
                var name = string.IsNullOrEmpty(((PremiumAwarenessFeatureMetric)type).ToMetricNameString())
                    ? type.ToString()
                    : ((PremiumAwarenessFeatureMetric)type).ToMetricNameString();
                var metricName = $"WindowsExtension_{name}";
                var metric = new Metric(metricName, MetricType.EventCount);
                _metrics.Add((PremiumAwarenessFeatureMetric)type, metric);
            }
        }

        protected override Metric GetMetric(PremiumAwarenessFeatureMetric metricType)
        {
            return _metrics[metricType];
        }

        /// <summary>
        /// Reports clicking get premium button.
        /// </summary>
        public void GetPremiumButtonClick(MaybeUiType uiType, GetPremiumPlacement placement, MaybeRenderEngine renderEngine)
        {
            // A fresh label dictionary is built for each call, so reports share no label state.
            this.Report(PremiumAwarenessFeatureMetric.GetPremiumButtonClicks, this.GetUphookLabels(uiType, placement, renderEngine));
        }

        /// <summary>
        /// Reports showing get premium button.
        /// </summary>
        public void GetPremiumButtonShow(MaybeUiType uiType, GetPremiumPlacement placement, MaybeRenderEngine renderEngine)
        {
            this.Report(PremiumAwarenessFeatureMetric.GetPremiumButtonShows, this.GetUphookLabels(uiType, placement, renderEngine));
        }

        /// <summary>
        /// Gets uphook name and uphook slot based on input parameters.
        /// </summary>
        private Dictionary<string, string> GetUphookLabels(MaybeUiType uiType, GetPremiumPlacement placement, MaybeRenderEngine renderEngine)
        {
            var uphookLabels = new Dictionary<string, string>();

            // Placements other than the three handled here leave the dictionary empty, and the
            // event is then reported with no hook labels.
            switch (placement)
            {
                case GetPremiumPlacement.AdvancedIssues:
                    uphookLabels.Add(UpgradeHookNameLabel, UpgradeHookName.AdvancedIssuesUpgradeHook.ToString());
                    // Any uiType other than LongForm, including unknown ones, lands on the
                    // short-form slot.
                    var uiTypeForAdvancedIssues = uiType == MaybeUiType.LongForm
                        ? UpgradeHookSlot.AdvancedIssuesUpgradeHookLongForm
                        : UpgradeHookSlot.AdvancedIssuesUpgradeHookShortForm;
                    uphookLabels.Add(UpgradeHookSlotLabel, uiTypeForAdvancedIssues.ToString());
                    break;
                case GetPremiumPlacement.Onboarding:
                    uphookLabels.Add(UpgradeHookNameLabel, UpgradeHookName.Onboarding.ToString());
                    // Here the slot depends on the render engine, not on uiType: Android gives
                    // OnboardingAdvancedTab, and anything else gives OnboardingComprehensiveTab.
                    var uiTypeForSpotOnboarding = renderEngine == MaybeRenderEngine.Android
                        ? UpgradeHookSlot.OnboardingAdvancedTab
                        : UpgradeHookSlot.OnboardingComprehensiveTab;
                    uphookLabels.Add(UpgradeHookSlotLabel, uiTypeForSpotOnboarding.ToString());
                    break;
                case GetPremiumPlacement.PreviewsPopup:
                    uphookLabels.Add(UpgradeHookNameLabel, UpgradeHookName.PremiumPreviewUpgradePopup.ToString());
                    // This placement has one fixed slot regardless of uiType and renderEngine.
                    uphookLabels.Add(UpgradeHookSlotLabel, UpgradeHookSlot.PremiumPreviewUpgradePopup.ToString());
                    break;
            }

            return uphookLabels;
        }
    }
}
