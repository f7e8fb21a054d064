/*
 * Times one operation and reports its duration. StartTracking starts a stopwatch and wraps it in a
 * token together with a storage and a metric type; disposing the token, typically at the end of a
 * using block, stops the stopwatch and passes the elapsed time to that storage under that metric.
 */
using System;
using System.Diagnostics;

namespace Elvera.Desktop.Metrics.PerformanceMetrics
{
    public interface IPerformanceMetricStorage
    {
        void AddMetric(PerformanceMetricType metric, TimeSpan value);
    }

    public class TrackerToken : IDisposable
    {
        private readonly IPerformanceMetricStorage _tracker;
        private readonly PerformanceMetricType _metric;
        private readonly Stopwatch _stopwatch;

        private TrackerToken(IPerformanceMetricStorage tracker, PerformanceMetricType metric, Stopwatch stopwatch)
        {
            _tracker = tracker;
            _metric = metric;
            _stopwatch = stopwatch;
        }

        public static TrackerToken StartTracking(IPerformanceMetricStorage tracker, PerformanceMetricType metric)
        {
            var stopwatch = new Stopwatch();
            stopwatch.Start();
            return new TrackerToken(tracker, metric, stopwatch);
        }

        /// <summary>
        /// Each call adds a sample, so disposing twice records the same elapsed time a second time.
        /// </summary>
        public void Dispose()
        {
            _stopwatch.Stop();
            _tracker.AddMetric(_metric, _stopwatch.Elapsed);
        }
    }

    /// <summary>
    /// The values serve as keys for both the samples and the percentile configuration in
    /// PerformanceTracker.
    /// </summary>
    public enum PerformanceMetricType
    {
        AutomationTextCacheFullRebuild,
        AutomationTextCacheActualize,
    }
}
