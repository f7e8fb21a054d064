/*
 * Declares the per-session metrics contract: counters that callers bump, read-only session facts,
 * start and end pairs for UI timing, and calls that snapshot, report and reset.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Elvera.Services.Felog.Metrics;

namespace Elvera.Desktop.Gnar
{
    public interface IGnarSessionMetricTracker
    {
        GnarSessionMetric TypedCharsCount { get; }
        GnarSessionMetric OutOfSyncCount { get; }
        GnarSessionMetric AlertsShownInline { get; }
        GnarSessionMetric AlertsAcceptedInline { get; }
        GnarSessionMetric AlertsIgnoredInline { get; }
        GnarSessionMetric AlertsAcceptedRevision { get; }
        GnarSessionMetric AlertsIgnoredRevision { get; }
        GnarSessionMetric EmotionsShown { get; }
        GnarSessionMetric EmotionsClicked { get; }
        GnarSessionMetric FinalTextLength { get; }
        GnarSessionMetric AutocorrectTriggered { get; }
        GnarSessionMetric AutocorrectReverted { get; }
        GnarSessionMetric AutocorrectPopupsShown { get; }
        GnarSessionMetric KeyTakeawayHeatmapTextEdited { get; }
        GnarSessionMetric AlertTextCorruptionCount { get; }
        GnarSessionMetric SnippetTextCorruptionCount { get; }
        GnarSessionMetric FreePremiumAlertsAvailable { get; }
        AppPlatformType AppPlatformType { get; }
        LocationType LocationType { get; }
        UiTypeWithInline PrimaryUIType { get; }
        (int height, int width) FieldSize { get; }
        bool BrandToneShown { get; set; }
        bool BrandToneClicked { get; set; }
        /// <summary>
        /// Whole seconds since StartSession.
        /// </summary>
        int SessionDuration { get; }
        /// <summary>
        /// GnarSessionMetricTracker fills these from the last CalculateTimeSpentInUITypes snapshot
        /// in seconds, not from live timers.
        /// </summary>
        int? TimeSpentInInline { get; }
        int? TimeSpentInShortForm { get; }
        int? TimeSpentInLongForm { get; }

        void StartSession();

        /// <summary>
        /// In GnarSessionMetricTracker this must run before ReportAllAndReset for the
        /// AssistantUIType label to reflect the current session's timings.
        /// </summary>
        void CalculateTimeSpentInUITypes();

        void ReportAllAndReset();

        void SetAppSessionInfo(AppSessionInfo appSessionInfo);

        void SetInputFieldSize(Rect fieldSizeInPoints);
        void InitializeMetricCollector(IMetricCollector metricCollector);

        /// <summary>
        /// Time between each Start and its End accumulates until the next snapshot or StartSession.
        /// </summary>
        void InlineStart();
        void InlineEnd();
        void ShortFormStart();
        void ShortFormEnd();
        void LongFormStart();
        void LongFormEnd();
    }
}
