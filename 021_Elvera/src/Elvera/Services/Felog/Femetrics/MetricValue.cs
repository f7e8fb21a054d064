/*
 * Carries one recorded reading: a Metric or an IMetricKey, a numeric value, string labels and two
 * reporting flags. Every public constructor funnels into the internal one. Their defaults are no
 * labels, no key, deferred reporting and experiment labels on. CreateWithoutExperimentLabels is
 * the only public member that turns experiment labels off or sets immediate reporting. WithLabels
 * and WithDefaultLabels return new copies and keep both flags.
 */
using System.Collections.Generic;
using System.Linq;
using Elvera.Services.Felog.Metrics;

namespace Elvera.Services.Felog.Femetrics
{
    public readonly struct MetricValue
    {
        /// <summary>
        /// Shared empty label set, so values built without labels get a non-null Labels that
        /// WithDefaultLabels can query.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, string> _noLabels = new Dictionary<string, string>();
        /// <summary>
        /// Placeholder for values identified only by an IMetricKey: it has an empty name and the
        /// counter type.
        /// </summary>
        private static readonly Metric _noMetric = new Metric(string.Empty, MetricType.Counter);

        public Metric Metric { get; }
        public double Value { get; }
        public IReadOnlyDictionary<string, string> Labels { get; }
        public IMetricKey MetricKey { get; }
        public bool ReportExperimentLabels { get; }
        internal bool ReportImmediately { get; }

        public MetricValue(Metric metric, double value)
            : this(metric: metric, value: value, labels: _noLabels, metricKey: null) { }

        public MetricValue(Metric metric, double value, IReadOnlyDictionary<string, string> labels)
            : this(metric: metric, value: value, labels: labels, metricKey: null) { }

        /// <summary>
        /// The tuples are turned into a dictionary, and a repeated key makes ToDictionary throw
        /// ArgumentException, e.g. ("a","1"),("a","2").
        /// </summary>
        public MetricValue(Metric metric, double value, params (string key, string value)[] labels)
            : this(metric: metric, value: value, labels: labels.ToDictionary(tpl => tpl.key, tpl => tpl.value), metricKey: null) { }

        public MetricValue(IMetricKey metricKey, double value)
            : this(metric: _noMetric, value: value, labels: _noLabels, metricKey: metricKey) { }

        public MetricValue(Metric metric, double value, IReadOnlyDictionary<string, string> labels, IMetricKey metricKey)
            : this(metric: metric, value: value, labels: labels, metricKey: metricKey, reportImmediately: false, reportExperimentLabels: true) { }

        /// <summary>
        ///     Used to create metric value without auto-attaching labels
        /// </summary>
        public static MetricValue CreateWithoutExperimentLabels(Metric metric, double value, IReadOnlyDictionary<string, string> labels,
            IMetricKey metricKey, bool reportImmediately = false)
        {
            return new MetricValue(metric: metric, value: value,
                labels: labels, metricKey: metricKey, reportImmediately: reportImmediately, reportExperimentLabels: false);
        }

        internal MetricValue(Metric metric, double value, IReadOnlyDictionary<string, string> labels, IMetricKey metricKey, bool reportImmediately,
            bool reportExperimentLabels = true)
        {
            Metric = metric;
            Value = value;
            Labels = labels;
            MetricKey = metricKey;
            ReportImmediately = reportImmediately;
            ReportExperimentLabels = reportExperimentLabels;
        }

        /// <summary>
        /// Keeps the metric, value, key and both flags; only the labels are replaced.
        /// </summary>
        public MetricValue WithLabels(IReadOnlyDictionary<string, string> labels)
        {
            return new MetricValue(metric: Metric, value: Value, labels: labels, metricKey: MetricKey, reportImmediately: ReportImmediately,
                reportExperimentLabels: ReportExperimentLabels);
        }

        public MetricValue WithDefaultLabels(IReadOnlyDictionary<string, string> defaultLabels)
        {
            var existingLabels = Labels;
            // Defaults only fill keys the value lacks, so existing labels win: existing {env=prod}
            // with defaults {env=dev, region=eu} gives {env=prod, region=eu}.
            var missingLabels = defaultLabels.Where(v => !existingLabels.ContainsKey(v.Key));
            // Keys cannot clash here because the missing labels were already filtered against
            // Labels.
            var allLabels = Labels.Concat(missingLabels).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

            return WithLabels(allLabels);
        }
    }
}
