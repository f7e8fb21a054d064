/*
 * Accumulates per-session counters and UI timings and flushes them as labeled metrics.
 * SessionMetric holds one mutable integer; the tracker keeps one per SessionMetricType plus a
 * matching Metric, and callers change counters through the exposed properties. Stopwatches measure
 * how long each of four UI types is open. CalculateTimeSpentInUITypes turns them into whole
 * seconds, which ReportAllAndReset reads to pick the AssistantUIType label before sending every
 * counter and zeroing them. SetAppSessionInfo supplies the executable and domain labels and should
 * run before reporting, since ReportAllAndReset adds to whichever label dictionary is current.
 */
namespace Elvera.Desktop.Gnar
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using Elvera.Services.Felog.Femetrics;

    /// <summary>
    /// Plain counter with no synchronization; the value starts at 0 and can also be overwritten
    /// with Set.
    /// </summary>
    public class SessionMetric
    {
        public int Value { get; private set; }

        public void IncreaseBy(int increment)
        {
            Value += increment;
        }

        public void Increment()
        {
            IncreaseBy(1);
        }


        public void Set(int value)
        {
            Value = value;
        }

        public void Reset()
        {
            Value = 0;
        }
    }

    internal class SessionMetricTracker : EventCountMetricTrackerBase<SessionMetricType>, ISessionMetricTracker
    {
        /// <summary>
        /// Both maps are filled in the constructor with one entry per SessionMetricType, so the
        /// property getters below always find their key.
        /// </summary>
        private readonly Dictionary<SessionMetricType, SessionMetric> _sessionMetrics = new Dictionary<SessionMetricType, SessionMetric>();
        private readonly Dictionary<SessionMetricType, Metric> _metrics = new Dictionary<SessionMetricType, Metric>();
        /// <summary>
        /// Replaced by SetAppSessionInfo, and gains an AssistantUIType entry on each
        /// ReportAllAndReset; it starts empty, so a flush before SetAppSessionInfo carries only
        /// that entry.
        /// </summary>
        private Dictionary<string, string> _metricLabels = new Dictionary<string, string>();

        /// <summary>
        /// Each stopwatch keeps a running total across repeated Start/Stop pairs until StartSession
        /// or CalculateTimeSpentInUITypes resets it.
        /// </summary>
        private readonly Dictionary<UiTypeWithInline, Stopwatch> _uiTypeStopwatches;
        /// <summary>
        /// Last snapshot in whole seconds; starts at 0 for all four types and is replaced, not
        /// added to, by each CalculateTimeSpentInUITypes.
        /// </summary>
        private Dictionary<UiTypeWithInline, int> _uiTypeToTimeSpent;

        /// <summary>
        /// Stopwatch timestamp taken by StartSession, or 0 when no session is running.
        /// </summary>
        private long _sessionStart;

        public SessionMetricTracker()
        {
            foreach (var sessionMetricType in Enum.GetValues(typeof(SessionMetricType)))
            {
                var metricName = $"WindowsExtension_Session_{(SessionMetricType)sessionMetricType}";
                _sessionMetrics.Add((SessionMetricType)sessionMetricType, new SessionMetric());
                // GetMetricType makes TypedCharsCount and FinalTextLength HistogramLike; the rest
                // are event counts.
                _metrics.Add((SessionMetricType)sessionMetricType, new Metric(name: metricName, type: GetMetricType((SessionMetricType)sessionMetricType)));
            }

            // The same key list seeds both timing maps, so they hold matching keys.
            var uiTypes = new[] { UiTypeWithInline.ShortForm, UiTypeWithInline.LongForm, UiTypeWithInline.Inline, UiTypeWithInline.Cheetah };

            _uiTypeStopwatches = uiTypes.ToDictionary(key => key, _ => new Stopwatch());

            _uiTypeToTimeSpent = uiTypes.ToDictionary(key => key, _ => 0);
        }

        /// <summary>
        /// Each property returns the live SessionMetric, so callers change it in place and the next
        /// ReportAllAndReset sees the change.
        /// </summary>
        public SessionMetric TypedCharsCount => _sessionMetrics[SessionMetricType.TypedCharsCount];

        public SessionMetric OutOfSyncCount => _sessionMetrics[SessionMetricType.OutOfSyncCount];

        public SessionMetric AlertsApplyMissedInline => _sessionMetrics[SessionMetricType.AlertsApplyMissedInline];

        public SessionMetric AlertsApplyMissedAssistant => _sessionMetrics[SessionMetricType.AlertsApplyMissedAssistant];

        public SessionMetric AlertsShownInline => _sessionMetrics[SessionMetricType.AlertsShownInline];

        public SessionMetric AlertsAcceptedInline => _sessionMetrics[SessionMetricType.AlertsAcceptedInline];

        public SessionMetric AlertsIgnoredInline => _sessionMetrics[SessionMetricType.AlertsIgnoredInline];

        public SessionMetric AlertsAcceptedRevision => _sessionMetrics[SessionMetricType.AlertsAcceptedRevision];

        public SessionMetric AlertsIgnoredRevision => _sessionMetrics[SessionMetricType.AlertsIgnoredRevision];

        public SessionMetric AlertsAcceptedGGOInserts => _sessionMetrics[SessionMetricType.AlertsAcceptedGGOInserts];

        public SessionMetric EmotionsShown => _sessionMetrics[SessionMetricType.EmotionsShown];

        public SessionMetric EmotionsClicked => _sessionMetrics[SessionMetricType.EmotionClicked];

        public SessionMetric FinalTextLength => _sessionMetrics[SessionMetricType.FinalTextLength];

        public SessionMetric AutocorrectTriggered => _sessionMetrics[SessionMetricType.AutocorrectTriggered];
        public SessionMetric AutocorrectReverted => _sessionMetrics[SessionMetricType.AutocorrectReverted];
        public SessionMetric AutocorrectPopupsShown => _sessionMetrics[SessionMetricType.AutocorrectPopupsShown];

        public SessionMetric KeyTakeawayHeatmapTextEdited => _sessionMetrics[SessionMetricType.KeyTakeawayHeatmapTextEdited];

        public SessionMetric AlertTextCorruptionCount => _sessionMetrics[SessionMetricType.AlertTextCorruptionCount];

        public SessionMetric SnippetTextCorruptionCount => _sessionMetrics[SessionMetricType.SnippetTextCorruptionCount];

        public SessionMetric AlertInsertTextCorruptionCount => _sessionMetrics[SessionMetricType.AlertInsertTextCorruptionCount];

        public SessionMetric AlertDeleteTextCorruptionCount => _sessionMetrics[SessionMetricType.AlertDeleteTextCorruptionCount];

        public SessionMetric ApplyStatusFailCount => _sessionMetrics[SessionMetricType.ApplyStatusFailCount];

        public SessionMetric ApplyStatusUnknownCount => _sessionMetrics[SessionMetricType.ApplyStatusUnknownCount];

        public SessionMetric ApplyStatusSuccessCount => _sessionMetrics[SessionMetricType.ApplyStatusSuccessCount];

        public SessionMetric ApplyStatusCorruptedCount => _sessionMetrics[SessionMetricType.ApplyStatusCorruptedCount];

        public SessionMetric ApplyStatusNotSuccessCount => _sessionMetrics[SessionMetricType.ApplyStatusNotSuccessCount];
        
        public SessionMetric AbortedApplyCount => _sessionMetrics[SessionMetricType.AbortedApplyCount];

        public SessionMetric AbortedApplyOnRebaseCount => _sessionMetrics[SessionMetricType.AbortedApplyOnRebaseCount];

        public SessionMetric RebaseOnApplyCount => _sessionMetrics[SessionMetricType.RebaseOnApplyCount];

        public SessionMetric FreePremiumAlertsAvailable => _sessionMetrics[SessionMetricType.FreePremiumAlertsAvailable];

        public SessionMetric AbortApplyOnTextMismatchCount => _sessionMetrics[SessionMetricType.AbortApplyOnTextMismatchCount];

        public SessionMetric Accessible2KeyboardSimulationSelectionCount => _sessionMetrics[SessionMetricType.Accessible2KeyboardSimulationSelectionCount];

        public SessionMetric Accessible2LongKeyboardSimulationSelectionCount => _sessionMetrics[SessionMetricType.Accessible2LongKeyboardSimulationSelectionCount];

        public AppPlatformType AppPlatformType { get; private set; }

        public BrowserType BrowserType { get; private set; }

        public LocationType LocationType { get; private set; }

        public (int height, int width) FieldSize { get; private set; }

        public bool BrandToneShown { get; set; }

        public bool BrandToneClicked { get; set; }

        /// <summary>
        /// Whole seconds since StartSession, or 0 before it or after a flush; for example, 5 *
        /// Frequency elapsed ticks gives 5.
        /// </summary>
        public int SessionDuration => _sessionStart <= 0 ? 0 : TimeTicksToSeconds(Stopwatch.GetTimestamp() - _sessionStart);

        /// <summary>
        /// Type with the most recorded seconds in the last snapshot; on ties, such as the all-zero
        /// start, the winner depends on dictionary enumeration order because the sort is stable.
        /// </summary>
        public UiTypeWithInline PrimaryUIType => _uiTypeToTimeSpent.OrderByDescending(pair => pair.Value).First().Key;

        public int? TimeSpentInInline => _uiTypeToTimeSpent[UiTypeWithInline.Inline];

        public int? TimeSpentInShortForm => _uiTypeToTimeSpent[UiTypeWithInline.ShortForm];

        public int? TimeSpentInLongForm => _uiTypeToTimeSpent[UiTypeWithInline.LongForm];

        public int? TimeSpentInCheetah => _uiTypeToTimeSpent[UiTypeWithInline.Cheetah];

        public void StartSession()
        {
            _sessionStart = Stopwatch.GetTimestamp();

            // Stopwatch.Reset also stops each watch, so a UI still open at this point counts no
            // time until its Start method is called again.
            _uiTypeStopwatches.Values.Iter(v => v.Reset());
        }

        public void CalculateTimeSpentInUITypes()
        {
            // Rounds to the nearest second with Math.Round's default to-even rule: 12.6 s gives
            // 13, and 2.5 s gives 2.
            _uiTypeToTimeSpent = _uiTypeStopwatches
                .ToDictionary(pair => pair.Key, pair => Convert.ToInt32(Math.Round(pair.Value.Elapsed.TotalSeconds)));

            // Resetting here makes each snapshot cover only the time since the previous one; it
            // also stops watches that were running.
            _uiTypeStopwatches.Values.Iter(v => v.Reset());
        }

        public void ReportAllAndReset()
        {
            // Reads the last snapshot, so CalculateTimeSpentInUITypes must run first to get
            // current timings. LongForm wins only when strictly longer: long 5 and short 5 give
            // ShortForm, while long 0 and short 0 give None.
            _metricLabels[CoreMetricLabels.AssistantUIType] = TimeSpentInLongForm > TimeSpentInShortForm
                ? "LongForm"
                : TimeSpentInShortForm > 0
                    ? "ShortForm"
                    : "None";

            foreach (var servicesPair in _sessionMetrics)
            {
                // Each counter's current value is sent as the amount, with the same label
                // dictionary for all of them.
                Report(servicesPair.Key, _metricLabels, servicesPair.Value.Value);
            }

            // Only the counters and the session start are cleared; timings, app info, field size
            // and brand-tone flags stay until overwritten.
            Reset();
        }

        private int TimeTicksToSeconds(long ticks)
        {
            // Stopwatch timestamps count in Frequency units, not TimeSpan ticks, hence the
            // division; Convert.ToInt32 rounds the quotient to nearest, ties to even.
            return Convert.ToInt32(((double)ticks / Stopwatch.Frequency));
        }

        public void SetAppSessionInfo(AppSessionInfo appSessionInfo)
        {
            (AppPlatformType, BrowserType) = TrackingConverter.GetAppPlatformType(appSessionInfo);
            // A null, empty or whitespace domain marks the session as Desktop; any other domain
            // means Webapp.
            LocationType = string.IsNullOrWhiteSpace(appSessionInfo.Domain)
                ? LocationType.Desktop
                : LocationType.Webapp;

            _metricLabels = new Dictionary<string, string>
            {
                { CoreMetricLabels.Executable, appSessionInfo.Executable },
                { CoreMetricLabels.Domain, appSessionInfo.Domain },
            };
        }

        /// <summary>
        /// Sets input field size.
        /// </summary>
        /// <param name="fieldSizeInPoints">Input field size.</param>
        public void SetInputFieldSize(System.Windows.Rect fieldSizeInPoints)
        {
            // The casts truncate toward zero, so a 120.9-point height becomes 120.
            var height = (int)fieldSizeInPoints.Height;
            var width = (int)fieldSizeInPoints.Width;

            FieldSize = (height, width);
        }

        public void InlineStart()
        {
            // Starting an already running stopwatch has no effect, so repeated InlineStart calls
            // do not double-count.
            _uiTypeStopwatches[UiTypeWithInline.Inline].Start();
        }

        public void InlineEnd()
        {
            _uiTypeStopwatches[UiTypeWithInline.Inline].Stop();
        }

        public void ShortFormStart()
        {
            _uiTypeStopwatches[UiTypeWithInline.ShortForm].Start();
        }

        public void ShortFormEnd()
        {
            _uiTypeStopwatches[UiTypeWithInline.ShortForm].Stop();
        }

        public void LongFormStart()
        {
            _uiTypeStopwatches[UiTypeWithInline.LongForm].Start();
        }

        public void LongFormEnd()
        {
            _uiTypeStopwatches[UiTypeWithInline.LongForm].Stop();
        }

        public void CheetahStart()
        {
            _uiTypeStopwatches[UiTypeWithInline.Cheetah].Start();
        }

        public void CheetahEnd()
        {
            _uiTypeStopwatches[UiTypeWithInline.Cheetah].Stop();
        }

        protected override Metric GetMetric(SessionMetricType metricType)
        {
            return _metrics[metricType];
        }

        /// <summary>
        /// Setting _sessionStart to 0 makes SessionDuration read 0 until the next StartSession.
        /// </summary>
        private void Reset()
        {
            foreach (var sessionMetricPair in _sessionMetrics)
            {
                sessionMetricPair.Value.Reset();
            }

            _sessionStart = 0;
        }

        private MetricType GetMetricType(SessionMetricType sessionMetricType)
        {
            switch (sessionMetricType)
            {
                case SessionMetricType.TypedCharsCount:
                case SessionMetricType.FinalTextLength:
                    return MetricType.HistogramLike;
                default:
                    return MetricType.EventCount;
            }
        }
    }
}
