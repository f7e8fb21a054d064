using System;
using System.Collections.Concurrent;

namespace Elvera.Tracking.Metrics
{
    public static class MetricLoggerManager
    {
        private static readonly ConcurrentDictionary<Type, object> _shared = new ConcurrentDictionary<Type, object>();

        /// <summary>
        /// The one logger of TMetric that all shared callers count in, or, with shared false, a
        /// logger of the caller's own that counts apart.
        /// </summary>
        public static MetricLogger<TMetric> GetMetricLogger<TMetric>(bool shared = true) where TMetric : Enum =>
            shared
                ? (MetricLogger<TMetric>)_shared.GetOrAdd(typeof(TMetric), _ => new MetricLogger<TMetric>())
                : new MetricLogger<TMetric>();
    }
}
