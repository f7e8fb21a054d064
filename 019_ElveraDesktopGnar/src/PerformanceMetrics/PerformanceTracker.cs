/*
 * Collects timing samples per raw metric type and turns them into session metrics. Callers either
 * wrap work in Track, whose disposal measures the elapsed time, or call Report directly. Samples
 * build up in a lock-guarded dictionary. ReportAndReset then calls Process, which turns them into
 * the configured percentiles plus per-type sample counts. It sends each value with a filtered set
 * of external labels and clears the samples. NullPerformanceTracker offers the same surface as
 * no-ops.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elvera.Common.Batteries;
using Elvera.Common.Batteries.Enumerables;
using Elvera.Desktop.Gnar.SessionMetrics;
using Elvera.Services.Felog.Femetrics;
using Elvera.Tracking;
using Elvera.Utils.Disposable;
using LanguageExt;
using static LanguageExt.Prelude;

namespace Elvera.Desktop.Gnar.PerformanceMetrics
{
    public enum PerformanceMetricType
    {
        AutomationTextCacheFullRebuild,
        AutomationTextCacheActualize,
        AutomationOperation,
        AccessibleOperation,
        OfficeApiOperation,
        OsHookExecution,
        TextSelection,
        TextInsertion,
    }

    /// <summary>
    /// Measures one tracked span: the stopwatch starts when the token is created, and disposing the
    /// token stops it and reports the elapsed time to the storage.
    /// </summary>
    public class TrackerToken : IDisposable
    {
        private readonly IPerformanceMetricStorage _tracker;
        private readonly PerformanceMetricType _metric;
        private readonly System.Diagnostics.Stopwatch _stopwatch;

        private TrackerToken(IPerformanceMetricStorage tracker, PerformanceMetricType metric, System.Diagnostics.Stopwatch stopwatch)
        {
            _tracker = tracker;
            _metric = metric;
            _stopwatch = stopwatch;
        }

        public static TrackerToken StartTracking(IPerformanceMetricStorage tracker, PerformanceMetricType metric)
        {
            var stopwatch = new System.Diagnostics.Stopwatch();
            stopwatch.Start();
            return new TrackerToken(tracker, metric, stopwatch);
        }

        public void Dispose()
        {
            _stopwatch.Stop();
            // Each call to Dispose sends one sample, so using-scoped tokens record exactly one
            // duration per scope.
            _tracker.AddMetric(_metric, _stopwatch.Elapsed);
        }
    }

    public interface IPerformanceTracker<T> where T: Enum
    {
        IDisposable Track(PerformanceMetricType metric);

        void Report(PerformanceMetricType metric, TimeSpan value, Option<string> context = default(Option<string>));

        void ReportAndReset(IReadOnlyDictionary<string, string> externalLabels);

        void Reset();
    }

    /// <summary>
    /// Accepts every call and does nothing; Track hands back an empty disposable, so using blocks
    /// still work.
    /// </summary>
    internal class NullPerformanceTracker : IPerformanceTracker<SessionPerformanceMetricType>
    {
        public IDisposable Track(PerformanceMetricType metric)
            => Disposable.Empty;

        public void Report(PerformanceMetricType metric, TimeSpan value, Option<string> context = default(Option<string>)) { }

        public void ReportAndReset(IReadOnlyDictionary<string, string> externalLabels) { }

        public void Reset() { }
    }

    /// <summary>
    /// Label keys that ReportAndReset lets through from the external labels.
    /// </summary>
    public static class PerformanceMetricsLabels
    {
        public const string MouseHooksSeparateThreadExperiment = "MouseHooks_SeparateThread";
        public const string OneNotePerParagraphExperiment = "OneNote_PerParagraph";
        public const string WordLongDocumentsViewportExperiment = "Word_LongDocumentsViewport";
        public const string OptimizeVisibleRangesGate = "OptimizeVisibleRanges";
    }

    public interface IMetricCollectorInitializer
    {
        void InitializeMetricCollector(Elvera.Services.Felog.Metrics.IMetricCollector metricCollector);
    }

    public class PerformanceTracker : EventCountMetricTrackerBase<SessionPerformanceMetricType>,
        IPerformanceTracker<SessionPerformanceMetricType>, 
        IPerformanceMetricStorage,
        IMetricCollectorInitializer
    {
        /// <summary>
        /// One shared no-op tracker for callers that should not record anything.
        /// </summary>
        public static IPerformanceTracker<SessionPerformanceMetricType> NullPerformanceTracker { get; } = new NullPerformanceTracker();

        /// <summary>
        /// For each raw metric type, lists the session metric types to emit and the percentile
        /// fraction (0 to 1) each one takes. Every type passed to Report must have an entry here,
        /// or the indexer in Process throws.
        /// </summary>
        private readonly IReadOnlyDictionary<PerformanceMetricType,
            IReadOnlyDictionary<SessionPerformanceMetricType, double>> _configuration;

        /// <summary>
        /// Raw durations with an optional execution context, kept per raw type; read and written
        /// only under _lockObject.
        /// </summary>
        private readonly Dictionary<PerformanceMetricType, List<(TimeSpan value, Option<string> context)>> _results = 
            new Dictionary<PerformanceMetricType, List<(TimeSpan value, Option<string> context)>>();

        /// <summary>
        /// One Summary metric per session metric type, served to the base class through GetMetric.
        /// </summary>
        private readonly Dictionary<SessionPerformanceMetricType, Metric> _metrics =
            new Dictionary<SessionPerformanceMetricType, Metric>();

        private readonly object _lockObject = new object();

        public PerformanceTracker(IReadOnlyDictionary<PerformanceMetricType, IReadOnlyDictionary<SessionPerformanceMetricType, double>> configuration)
        {
            _configuration = configuration;

            // Registers every enum value, so GetMetric never misses a key for a valid value.
            foreach (SessionPerformanceMetricType type in Enum.GetValues(typeof(SessionPerformanceMetricType)))
            {
                var name = $"WindowsExtension_Session_Performance_{type}";
                _metrics.Add(type, new Metric(name, MetricType.Summary));
            }
        }

        public IDisposable Track(PerformanceMetricType metric)
        {
            return TrackerToken.StartTracking(this, metric);
        }

        public void Report(PerformanceMetricType metric, TimeSpan value, Option<string> context = default(Option<string>))
        {
            lock (_lockObject)
            {
                // Creates the list only together with its first sample, so every list in _results
                // holds at least one entry, which PercentileCalculator needs.
                if (!_results.TryGetValue(metric, out var metricValues))
                {
                    metricValues = new List<(TimeSpan value, Option<string> context)>();
                    _results[metric] = metricValues;
                }

                metricValues.Add((value, context));
            }
        }

        public void ReportAndReset(IReadOnlyDictionary<string, string> externalLabels)
        {
            var importantLabelNames = new List<string>()
            {
                "Executable",
                "Domain",
                "IntegrationKind",

                // Microsoft Word page count category label
                "MsWordPageCountCategory",

                "MsWord2016",

                "LongDocsLimitedActualization",

                // Mouse event hooks are handled in a separate thread experiment.
                PerformanceMetricsLabels.MouseHooksSeparateThreadExperiment,

                // OneNote per paragraph update experiment.
                PerformanceMetricsLabels.OneNotePerParagraphExperiment,

                PerformanceMetricsLabels.WordLongDocumentsViewportExperiment,

                PerformanceMetricsLabels.OptimizeVisibleRangesGate,
                
                // Execute action processor under threadpool
                "ActionProcessorThreadPooling",
            };

            // Only the whitelisted keys are kept; all other external labels are dropped before
            // reporting.
            var importantLabels = externalLabels.Where(pair => importantLabelNames.Contains(pair.Key)).ToDictionary();

            IReadOnlyDictionary<string, string> AddExecutionContextLabel(IReadOnlyDictionary<string, string> existingLabels, Option<string> maybeContext)
            {
                // Adds an ExecutionContext label when the percentile's sample carried a context;
                // otherwise the filtered labels are used as they are.
                return maybeContext.Map(c => existingLabels.Add("ExecutionContext", c)).IfNone(existingLabels);
            }

            foreach (var metric in Process())
            {
                // Values are rounded to whole numbers with Math.Round's default midpoint-to-even
                // rule, so 2.5 ms becomes 2 and 3.5 ms becomes 4.
                ReportExact(metric.Key, AddExecutionContextLabel(importantLabels, metric.Value.context),  Math.Round(metric.Value.value));
            }

            // Clears the samples after sending, so the next report covers only new samples.
            Reset();
        }

        /// <summary>
        /// Under the lock, yields the percentile entries for every raw type that has samples,
        /// followed by count entries. Values are in milliseconds; counts carry no context.
        /// </summary>
        public IEnumerable<KeyValuePair<SessionPerformanceMetricType, (double value, Option<string> context)>> Process()
        {
            lock (_lockObject)
            {
                var totals = new List<KeyValuePair<SessionPerformanceMetricType, (double value, Option<string> context)>>();

                var result = _results.SelectMany(m => AssignPercentiles(m.Value, _configuration[m.Key])).ToSeq();

                void AddCountMetric(PerformanceMetricType metricType, SessionPerformanceMetricType countMetricType)
                {
                    // Dictionary keys are unique, so this finds at most one entry, and the sum is
                    // simply that type's sample count.
                    var metrics = _results.Where(m => m.Key == metricType).ToSeq();
                    // A count is emitted only when the type has samples. The two text-cache types
                    // get no count.
                    if (metrics.Any())
                    {
                        totals.Add(new KeyValuePair<SessionPerformanceMetricType, (double value, Option<string> context)>(
                            countMetricType, (metrics.Sum(r => r.Value.Count), None)));
                    }
                }

                AddCountMetric(PerformanceMetricType.AutomationOperation, SessionPerformanceMetricType.AutomationOperationCount);
                AddCountMetric(PerformanceMetricType.AccessibleOperation, SessionPerformanceMetricType.AccessibleOperationCount);
                AddCountMetric(PerformanceMetricType.OfficeApiOperation, SessionPerformanceMetricType.OfficeApiOperationCount);
                AddCountMetric(PerformanceMetricType.OsHookExecution, SessionPerformanceMetricType.OsHookExecutionCount);
                AddCountMetric(PerformanceMetricType.TextSelection, SessionPerformanceMetricType.TextSelectionCount);
                AddCountMetric(PerformanceMetricType.TextInsertion, SessionPerformanceMetricType.TextInsertionCount);

                // ToList forces the lazy percentile and count chain while the lock is still held,
                // so nothing reads _results after it is released.
                return result.Concat(totals).ToList();
            }
        }

        public void Reset()
        {
            lock (_lockObject)
            {
                _results.Clear();
            }
        }

        /// <summary>
        /// Converts one type's durations to milliseconds and computes every configured percentile.
        /// Each result is then paired with its session type by zipping in the configuration's
        /// enumeration order. For example, a configuration mapping one session type to 0.5 and
        /// another to 0.95 yields two entries in that order.
        /// </summary>
        private static IEnumerable<KeyValuePair<SessionPerformanceMetricType, (double value, Option<string> context)>> AssignPercentiles(IEnumerable<(TimeSpan value, Option<string> context)> metricValues,
            IReadOnlyCollection<KeyValuePair<SessionPerformanceMetricType, double>> configuration)
        {
            var percentiles = configuration.Select(x => x.Value);
            var results = PercentileCalculator.Calculate(metricValues.Select(x => (x.value.TotalMilliseconds, x.context)), percentiles);
            return configuration.Select(x => x.Key).Zip(results, Tuples.Create).Select(x => new KeyValuePair<SessionPerformanceMetricType, (double value, Option<string> context)>(x.Item1, x.Item2));
        }

        protected override Metric GetMetric(SessionPerformanceMetricType metricType)
        {
            // Throws for a value missing from _metrics, which the constructor rules out for
            // defined enum values.
            return _metrics[metricType];
        }

        /// <summary>
        /// TrackerToken reports through this, so tracked spans are stored without a context.
        /// </summary>
        public void AddMetric(PerformanceMetricType metric, TimeSpan value)
        {
            Report(metric, value);
        }
    }
}
