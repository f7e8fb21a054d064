/*
 * Collects per-session counts and UI timings and passes them, with app labels, to the inherited
 * Report method. The constructor builds, for every GnarSessionMetricType, a local
 * GnarSessionMetric that callers change through the typed properties and a Felog Metric that
 * GetMetric hands to the base class. Three stopwatches time how long the inline, short-form and
 * long-form UIs stay open, and CalculateTimeSpentInUITypes freezes them into whole seconds.
 * ReportAllAndReset reads that snapshot to choose the AssistantUIType label, so
 * CalculateTimeSpentInUITypes must run first for the label to reflect the current session.
 * ReportAllAndReset then zeroes the counters and the session start.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using NLog;

namespace Elvera.Desktop.Gnar
{
    internal class GnarSessionMetricTracker: EventCountMetricTrackerBase<GnarSessionMetricType>, IGnarSessionMetricTracker
    {
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Both maps get exactly one entry per enum value in the constructor, so the indexers in
        /// the properties and in GetMetric cannot miss.
        /// </summary>
        private readonly Dictionary<GnarSessionMetricType, GnarSessionMetric> _gnarMetrics = new Dictionary<GnarSessionMetricType, GnarSessionMetric>();
        private readonly Dictionary<GnarSessionMetricType, Elvera.Services.Felog.Femetrics.Metric> _metrics = new Dictionary<GnarSessionMetricType, Elvera.Services.Felog.Femetrics.Metric>();

        /// <summary>
        /// Replaced wholesale by SetAppSessionInfo; ReportAllAndReset adds the AssistantUIType
        /// entry to whichever map is current, and a reset does not clear it.
        /// </summary>
        private Dictionary<string, string> _metricLabels = new Dictionary<string, string>();

        private readonly Dictionary<UiTypeWithInline, Stopwatch> _uiTypeStopwatches;
        /// <summary>
        /// Snapshot in whole seconds, rebuilt by CalculateTimeSpentInUITypes; it is not live, and
        /// every entry is zero until the first calculation.
        /// </summary>
        private Dictionary<UiTypeWithInline, int> _uiTypeToTimeSpent;

        /// <summary>
        /// Raw Stopwatch timestamp taken by StartSession; 0 means no session is running.
        /// </summary>
        private long _sessionStart;

        public GnarSessionMetricTracker()
        {
            foreach (GnarSessionMetricType gnarSessionMetricType in Enum.GetValues(typeof(GnarSessionMetricType)))
            {
                // For example TypedCharsCount becomes WindowsExtension_Session_TypedCharsCount, so
                // renaming an enum member renames the reported metric.
                var metricName = $"WindowsExtension_Session_{gnarSessionMetricType}";
                _gnarMetrics.Add(gnarSessionMetricType, new GnarSessionMetric());
                _metrics.Add(gnarSessionMetricType, new Elvera.Services.Felog.Femetrics.Metric(metricName, GetMetricType(gnarSessionMetricType)));
            }

            var uiTypes = new[] { UiTypeWithInline.ShortForm, UiTypeWithInline.LongForm, UiTypeWithInline.Inline };
            _uiTypeStopwatches = uiTypes.ToDictionary(key => key, _ => new Stopwatch());
            _uiTypeToTimeSpent = uiTypes.ToDictionary(key => key, _ => 0);
        }

        public GnarSessionMetric TypedCharsCount => _gnarMetrics[GnarSessionMetricType.TypedCharsCount];

        public GnarSessionMetric OutOfSyncCount => _gnarMetrics[GnarSessionMetricType.OutOfSyncCount];

        public GnarSessionMetric AlertsShownInline => _gnarMetrics[GnarSessionMetricType.AlertsShownInline];

        public GnarSessionMetric AlertsAcceptedInline => _gnarMetrics[GnarSessionMetricType.AlertsAcceptedInline];

        public GnarSessionMetric AlertsIgnoredInline => _gnarMetrics[GnarSessionMetricType.AlertsIgnoredInline];

        public GnarSessionMetric AlertsAcceptedRevision => _gnarMetrics[GnarSessionMetricType.AlertsAcceptedRevision];

        public GnarSessionMetric AlertsIgnoredRevision => _gnarMetrics[GnarSessionMetricType.AlertsIgnoredRevision];

        public GnarSessionMetric EmotionsShown => _gnarMetrics[GnarSessionMetricType.EmotionsShown];

        public GnarSessionMetric EmotionsClicked => _gnarMetrics[GnarSessionMetricType.EmotionClicked];

        public GnarSessionMetric FinalTextLength => _gnarMetrics[GnarSessionMetricType.FinalTextLength];

        public GnarSessionMetric AutocorrectTriggered => _gnarMetrics[GnarSessionMetricType.AutocorrectTriggered];

        public GnarSessionMetric AutocorrectReverted => _gnarMetrics[GnarSessionMetricType.AutocorrectReverted];

        public GnarSessionMetric AutocorrectPopupsShown => _gnarMetrics[GnarSessionMetricType.AutocorrectPopupsShown];

        public GnarSessionMetric KeyTakeawayHeatmapTextEdited => _gnarMetrics[GnarSessionMetricType.KeyTakeawayHeatmapTextEdited];

        public GnarSessionMetric AlertTextCorruptionCount => _gnarMetrics[GnarSessionMetricType.AlertTextCorruptionCount];

        public GnarSessionMetric SnippetTextCorruptionCount => _gnarMetrics[GnarSessionMetricType.SnippetTextCorruptionCount];
        public GnarSessionMetric FreePremiumAlertsAvailable => _gnarMetrics[GnarSessionMetricType.FreePremiumAlertsAvailable];

        public AppPlatformType AppPlatformType { get; private set; }

        public LocationType LocationType { get; private set; }

        public (int height, int width) FieldSize { get; private set; }

        public bool BrandToneShown { get; set; }
        public bool BrandToneClicked { get; set; }

        /// <summary>
        /// Whole seconds since StartSession, rounded by Convert.ToInt32, so 2.6 s of ticks gives 3;
        /// returns 0 before StartSession and after ReportAllAndReset.
        /// </summary>
        public int SessionDuration => _sessionStart > 0 ? TimeTicksToSeconds(Stopwatch.GetTimestamp() - _sessionStart) : 0;

        /// <summary>
        /// Picks the UI with the most snapshot seconds; the sort is stable, so ties, including all
        /// zeros, go to whichever key the dictionary enumerates first.
        /// </summary>
        public UiTypeWithInline PrimaryUIType => _uiTypeToTimeSpent.OrderByDescending(pair => pair.Value).First().Key;

        /// <summary>
        /// Nullable in type, but always holds a value here, read from the last snapshot.
        /// </summary>
        public int? TimeSpentInInline => _uiTypeToTimeSpent[UiTypeWithInline.Inline];

        public int? TimeSpentInShortForm => _uiTypeToTimeSpent[UiTypeWithInline.ShortForm];

        public int? TimeSpentInLongForm => _uiTypeToTimeSpent[UiTypeWithInline.LongForm];

        public void StartSession()
        {
            _sessionStart = Stopwatch.GetTimestamp();
            // Reset stops and zeroes every stopwatch so earlier UI time is not carried into the
            // new session; the counters and the last snapshot are left as they are.
            _uiTypeStopwatches.Values.Iter(v => v.Reset());
        }

        public void CalculateTimeSpentInUITypes()
        {
            // Math.Round uses banker's rounding by default, so 2.5 s becomes 2 and 3.5 s becomes
            // 4.
            _uiTypeToTimeSpent = _uiTypeStopwatches.ToDictionary(pair => pair.Key, pair => Convert.ToInt32(Math.Round(pair.Value.Elapsed.TotalSeconds)));
            // Resetting also stops a stopwatch that is still running, so a UI still open must call
            // its Start again to keep being timed, and a second call with no new timing yields
            // zeros.
            _uiTypeStopwatches.Values.Iter(v => v.Reset());
        }

        public void ReportAllAndReset()
        {
            // Inline time plays no part: long form wins only when strictly greater than short
            // form, so long 5 and short 5 gives ShortForm, and long 0 and short 0 gives None.
            _metricLabels[CoreMetricLabels.AssistantUIType] = TimeSpentInLongForm > TimeSpentInShortForm
                ? "LongForm"
                : TimeSpentInShortForm > 0
                    ? "ShortForm"
                    : "None";

            // Every metric is reported with the same label map, even when its value is 0.
            foreach (var pair in _gnarMetrics)
            {
                Report(pair.Key, _metricLabels, pair.Value.Value);
            }

            // Zeroes only the counters and the session start; labels, the time snapshot,
            // FieldSize, platform info and the BrandTone flags carry into the next session.
            Reset();
        }

        public void SetAppSessionInfo(AppSessionInfo appSessionInfo)
        {
            AppPlatformType = GetAppPlatformType(appSessionInfo);
            // A blank or null Domain means a non-browser app; any other value counts as a browser
            // location.
            LocationType = string.IsNullOrWhiteSpace(appSessionInfo.Domain) ? LocationType.NonBrowser : LocationType.Browser;
            _metricLabels = new Dictionary<string, string>
            {
                { CoreMetricLabels.Executable, appSessionInfo.Executable },
                { CoreMetricLabels.Domain, appSessionInfo.Domain }
            };
        }

        public void SetInputFieldSize(Rect fieldSizeInPoints)
        {
            // The casts truncate toward zero, so a 20.9-point height is stored as 20.
            var height = (int) fieldSizeInPoints.Height;
            var width = (int) fieldSizeInPoints.Width;
            FieldSize = (height, width);
        }

        public void InlineStart()
        {
            // A Stopwatch accumulates across Start/Stop pairs, so repeated inline showings add up,
            // and Start on a running stopwatch changes nothing.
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

        private int TimeTicksToSeconds(long ticks)
        {
            // Divides raw ticks by ticks per second, then rounds to the nearest int, with ties
            // going to the even number.
            return Convert.ToInt32(ticks / (double)Stopwatch.Frequency);
        }

        protected override Elvera.Services.Felog.Femetrics.Metric GetMetric(GnarSessionMetricType metricType)
        {
            // Gives the base class the Felog metric for a type; each one is built once in the
            // constructor.
            return _metrics[metricType];
        }

        private void Reset()
        {
            foreach (var pair in _gnarMetrics)
            {
                pair.Value.Reset();
            }

            // Makes SessionDuration read 0 until StartSession runs again.
            _sessionStart = 0;
        }

        private Elvera.Services.Felog.Femetrics.MetricType GetMetricType(GnarSessionMetricType gnarMetricType)
        {
            switch (gnarMetricType)
            {
                // Only these two types are histograms; every other type is a counter.
                case GnarSessionMetricType.TypedCharsCount:
                case GnarSessionMetricType.FinalTextLength:
                    return Services.Felog.Femetrics.MetricType.Histogram;
                default:
                    return Services.Felog.Femetrics.MetricType.Counter;
            }
        }

        private AppPlatformType GetAppPlatformType(AppSessionInfo appSessionInfo)
        {
            if (appSessionInfo.IsSupportedBrowser)
            {
                // Matching is case-insensitive; a null executable matches no case and falls
                // through.
                switch (appSessionInfo.Executable?.ToLowerInvariant())
                {
                    case "chrome.exe":
                    {
                        return AppPlatformType.Chrome;
                    }
                    case "firefox.exe":
                    {
                        return AppPlatformType.Firefox;
                    }
                    case "msedge.exe":
                    case "microsoftedge.exe":
                    case "microsoftedgecp.exe":
                    {
                        return AppPlatformType.Edge;
                    }
                }
                // An unrecognised supported browser is logged, then classified below like any
                // other app.
                _logger.Debug("Unknown browser type: " + appSessionInfo.Executable);
            }
            // Reached by non-browsers and unknown browsers alike: a Chrome framework id maps to
            // Chromium, and anything else to Native.
            if (appSessionInfo.FrameworkId == "Chrome")
            {
                return AppPlatformType.Chromium;
            }
            return AppPlatformType.Native;
        }
    }
}
