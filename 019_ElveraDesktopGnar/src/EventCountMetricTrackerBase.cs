namespace Elvera.Desktop.Gnar
{
    using System;
    using System.Collections.Generic;
    using Elvera.Services.Felog.Femetrics;
    using Elvera.Services.Felog.Metrics;

    /// <summary>
    /// Reports the metrics named by the values of T to a metric collector, each with the default
    /// labels beside its own. Until a collector is given, reports are dropped.
    /// </summary>
    public abstract class EventCountMetricTrackerBase<T> where T : Enum
    {
        private static readonly IReadOnlyDictionary<string, string> _noLabels = new Dictionary<string, string>();

        private IMetricCollector _metricCollector;

        /// <summary>
        /// Labels added to every report that does not set them itself.
        /// </summary>
        protected IReadOnlyDictionary<string, string> DefaultLabels { get; set; } = _noLabels;

        public void InitializeMetricCollector(IMetricCollector metricCollector)
        {
            _metricCollector = metricCollector;
        }

        protected abstract Metric GetMetric(T metricType);

        /// <summary>
        /// One event.
        /// </summary>
        protected void Report(T metricType)
        {
            Report(metricType, _noLabels);
        }

        /// <summary>
        /// One event with one label; the value is written as its text.
        /// </summary>
        protected void Report(T metricType, string labelName, object labelValue)
        {
            Report(metricType, new Dictionary<string, string> { [labelName] = labelValue?.ToString() });
        }

        /// <summary>
        /// delta events (or, for a histogram-like metric, a sample of that size).
        /// </summary>
        protected void Report(T metric, IReadOnlyDictionary<string, string> labels, double delta = 1)
        {
            ReportExact(metric, labels, delta);
        }

        /// <summary>
        /// The value as it is, for a metric that is a measurement rather than a count.
        /// </summary>
        protected void ReportExact(T metric, IReadOnlyDictionary<string, string> labels, double value)
        {
            _metricCollector?.Report(new MetricValue(GetMetric(metric), value, labels ?? _noLabels).WithDefaultLabels(DefaultLabels));
        }
    }
}
