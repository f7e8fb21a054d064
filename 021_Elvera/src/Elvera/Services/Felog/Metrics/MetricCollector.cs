using System;
using System.Linq;
using Elvera.Services.Felog.Femetrics;
using IStatscClient = Elvera.Tracking.Statsc.IStatscClient;

namespace Elvera.Services.Felog.Metrics
{
    /// <summary>
    /// Sends the app's metrics to the stats service (statsd over HTTP): counts as counters, the
    /// other kinds as timings. Statsd has no labels, so they go with the name as its tags
    /// ("name,label=value", the labels in order of their names).
    /// </summary>
    public class MetricCollector : IMetricCollector
    {
        private readonly IStatscClient _statsc;

        public MetricCollector(IStatscClient statsc)
        {
            _statsc = statsc;
        }

        public void Report(MetricValue metricValue)
        {
            var name = string.IsNullOrEmpty(metricValue.Metric.Name) ? metricValue.MetricKey?.Name : metricValue.Metric.Name;
            var tags = string.Concat((metricValue.Labels ?? Enumerable.Empty<System.Collections.Generic.KeyValuePair<string, string>>())
                .OrderBy(label => label.Key, StringComparer.Ordinal)
                .Select(label => "," + label.Key + "=" + label.Value));
            switch (metricValue.Metric.Type)
            {
                case MetricType.Counter:
                case MetricType.EventCount:
                    _statsc.Increment(name + tags, (int)Math.Round(metricValue.Value));
                    break;
                default:
                    _statsc.Timer(name + tags, metricValue.Value);
                    break;
            }
        }
    }
}
