using System;
using System.Collections.Concurrent;
using Elvera.Common.Logging;

namespace Elvera.Tracking.Metrics
{
    /// <summary>
    /// Counts each metric of TMetric and writes every increment, with the count so far, to the
    /// app's log under the metric's name.
    /// </summary>
    public class MetricLogger<TMetric> : IMetricLogger<TMetric> where TMetric : Enum
    {
        private static readonly ILogger _logger = LoggingManager.GetLogger("Metrics." + typeof(TMetric).Name);

        private readonly ConcurrentDictionary<TMetric, int> _counts = new ConcurrentDictionary<TMetric, int>();

        public void Increment(TMetric metric)
        {
            var count = _counts.AddOrUpdate(metric, 1, (_, current) => current + 1);
            _logger.Info("{0}.{1} +1 ({2})", typeof(TMetric).Name, metric, count);
        }
    }
}
