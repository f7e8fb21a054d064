/*
 * Collects duration samples for each metric type and turns them into percentile figures keyed by
 * the caller's enum. Track returns a TrackerToken, and disposing that token calls AddMetric.
 * Process converts the stored samples to milliseconds and computes one value per configured (key,
 * percentile) pair. Reset discards the samples. AddMetric, Process and Reset share one lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanguageExt;

namespace Elvera.Desktop.Metrics.PerformanceMetrics
{
    public interface IPerformanceTracker<T>
        where T : Enum
    {
        IDisposable Track(PerformanceMetricType metric);
        IEnumerable<KeyValuePair<T, double>> Process();
        void Reset();
    }

    public class PerformanceTracker<T> : IPerformanceTracker<T>, IPerformanceMetricStorage
        where T : Enum
    {
        /// <summary>
        /// Maps each metric type to its output keys and percentile fractions. Every metric type
        /// that receives samples needs an entry here, or the dictionary lookup in Process throws
        /// KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<PerformanceMetricType, List<KeyValuePair<T, double>>> _configuration;
        /// <summary>
        /// A list is created on the first sample for a type, so Process reports only the types that
        /// have at least one sample.
        /// </summary>
        private readonly Dictionary<PerformanceMetricType, List<TimeSpan>> _metrics = new Dictionary<PerformanceMetricType, List<TimeSpan>>();
        private readonly object _lockObject = new object();

        public PerformanceTracker(Dictionary<PerformanceMetricType, List<KeyValuePair<T, double>>> configuration)
        {
            _configuration = configuration;
        }

        public IDisposable Track(PerformanceMetricType metric)
        {
            return TrackerToken.StartTracking(this, metric);
        }

        public void AddMetric(PerformanceMetricType metric, TimeSpan value)
        {
            lock (_lockObject)
            {
                if (!_metrics.TryGetValue(metric, out var list))
                {
                    list = new List<TimeSpan>();
                    _metrics[metric] = list;
                }

                list.Add(value);
            }
        }

        public IEnumerable<KeyValuePair<T, double>> Process()
        {
            lock (_lockObject)
            {
                // ToArray runs the lazy query while the lock is still held; otherwise the lists
                // would be read after the lock is released, while AddMetric may be adding to them.
                return _metrics
                    .SelectMany(x => Process(x.Value, _configuration[x.Key]))
                    .ToArray();
            }
        }

        public void Reset()
        {
            lock (_lockObject)
            {
                // Only the samples are removed; the configuration stays, so tracking can continue
                // after a reset.
                _metrics.Clear();
            }
        }

        private IEnumerable<KeyValuePair<T, double>> Process(IEnumerable<TimeSpan> metricValues, List<KeyValuePair<T, double>> configuration)
        {
            var percentiles = configuration.Select(x => x.Value);
            var values = PercentileCalculator.Calculate(metricValues.Select(x => x.TotalMilliseconds), percentiles);
            // Zip pairs keys with results in configuration order, so a configuration of
            // [(A,0.5),(B,0.9)] yields (A, median ms) and (B, 90th percentile ms).
            return configuration.Select(x => x.Key).Zip(values)
                .Select(x => new KeyValuePair<T, double>(x.Item1, x.Item2));
        }
    }
}
