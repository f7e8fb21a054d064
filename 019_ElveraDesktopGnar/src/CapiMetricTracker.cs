/*
 * Counts connection, error, timeout and disconnect events for the Capi link, and records two
 * numeric series: connection instance counts and desanitization time. A static constructor builds
 * one Metric per CapiMetric value, so each public method only picks an enum value, plus an
 * optional label or amount, and hands it to the inherited Report.
 */
namespace Elvera.Desktop.Gnar
{
    using System;
    using System.Collections.Generic;
    using Elvera.Services.CoreApi.Interfaces;
    using Elvera.Services.Felog.Femetrics;
    using Elvera.Services.Felog.Metrics;

    internal enum CapiMetric
    {
        UnknownAction = 0,
        Connect,
        ConnectionTimeout,
        WebSocketError,
        CapiErrorMessage,
        Disconnect,
        SubmitOtTimeout,
        SduiDesanitizationTimeInMs,
    }

    internal class CapiMetricTracker : EventCountMetricTrackerBase<CapiMetric>, ICapiMetricTracker
    {
        /// <summary>
        /// Shared by all instances; filled once by the static constructor and only read afterwards.
        /// </summary>
        private static readonly Dictionary<CapiMetric, Metric> _metrics;

        static CapiMetricTracker()
        {
            _metrics = new Dictionary<CapiMetric, Metric>();

            foreach (var type in Enum.GetValues(typeof(CapiMetric)))
            {
                // For example SubmitOtTimeout becomes WindowsExtension_Capi_SubmitOtTimeout.
                var metricName = $"WindowsExtension_Capi_{(CapiMetric)type}";

                // Only Connect and SduiDesanitizationTimeInMs carry amounts, so they are
                // HistogramLike; every other value is a plain event count.
                var metricType = type switch
                {
                    CapiMetric.Connect => MetricType.HistogramLike,
                    CapiMetric.SduiDesanitizationTimeInMs => MetricType.HistogramLike,
                    _ => MetricType.EventCount,
                };

                var metric = new Metric(metricName, metricType);

                _metrics.Add((CapiMetric)type, metric);
            }
        }

        protected override Metric GetMetric(CapiMetric metricType)
        {
            // Every defined enum value is in the map, so only an undefined cast value makes the
            // indexer throw KeyNotFoundException.
            return _metrics[metricType];
        }

        public void WebSocketError()
        {
            this.Report(CapiMetric.WebSocketError);
        }

        public void CapiErrorMessage()
        {
            this.Report(CapiMetric.CapiErrorMessage);
        }

        public void UnknownAction(string action)
        {
            this.Report(CapiMetric.UnknownAction, "Action", action);
        }

        public void ConnectionTimeout()
        {
            this.Report(CapiMetric.ConnectionTimeout);
        }

        public void Connected(int instanceCount)
        {
            // The instance count goes in as the delta with no labels, feeding the HistogramLike
            // Connect metric.
            this.Report(metric: CapiMetric.Connect, labels: new Dictionary<string, string>(), delta: instanceCount);
        }

        public void Disconnected(int code)
        {
            // The numeric close code is sent as a string label.
            this.Report(metricType: CapiMetric.Disconnect, labelName: "Code", labelValue: code.ToString());
        }

        public void SubmitOtTimeout()
        {
            this.Report(metricType: CapiMetric.SubmitOtTimeout);
        }

        public void TrackDesanitizationTime(long timeInMs)
        {
            // Elapsed milliseconds travel as the delta, as in Connected.
            this.Report(metric: CapiMetric.SduiDesanitizationTimeInMs, labels: new Dictionary<string, string>(), delta: timeInMs);
        }
    }
}
