/*
 * Forwards each finished timing measurement from an aggregator to a performance tracker, mapping
 * the measurement type to a metric type. The constructor subscribes to the aggregator's event and
 * keeps a disposable that removes the handler, so reporting continues until Dispose is called.
 * Each report sends the elapsed time plus the "waitTime" metadata, along with the measurement's
 * context.
 */
using System;
using Elvera.Common.Diagnostics;
using Elvera.Desktop.Gnar.PerformanceMetrics;
using Elvera.Desktop.Gnar.SessionMetrics;
using Elvera.Utils.Disposable;

namespace Elvera.Desktop.Main.Metrics
{
    public class TimingMetricReporter : IDisposable
    {
        private readonly IPerformanceTracker<SessionPerformanceMetricType> _performanceTracker;
        private readonly IDisposable _subscription;

        public TimingMetricReporter(IPerformanceTracker<SessionPerformanceMetricType> performanceTracker,
            TimingAggregator timingAggregator)
        {
            _performanceTracker = performanceTracker;
            timingAggregator.MeasurementFinished += ReportMeasurement;
            // Both subscribe and unsubscribe use the same method group on this instance, so the
            // removed delegate compares equal to the added one.
            _subscription = Disposable.Create(() =>
                timingAggregator.MeasurementFinished -= ReportMeasurement);
        }
        
        /// <summary>
        /// Detaching the handler stops further reports and drops the aggregator's delegate
        /// reference to this reporter.
        /// </summary>
        public void Dispose() => _subscription.Dispose();

        private void ReportMeasurement(TimingAggregator.Measurement measurement)
        {
            // For example, 120 ms elapsed with a waitTime of 30 ms is reported as 150 ms.
            var time = measurement.Elapsed + measurement.GetMetadataValue<TimeSpan>("waitTime");
            switch (measurement.Type)
            {
                case MeasurementType.LocalWinForms:
                    _performanceTracker.Report(PerformanceMetricType.WinFormsRender, time, measurement.Context);
                    break;
                case MeasurementType.LocalChrome:
                    _performanceTracker.Report(PerformanceMetricType.ChromeRender, time, measurement.Context);
                    break;
                // Only the two prefixes below are reported, and measurement types not listed in
                // this switch are ignored.
                case MeasurementType.ExternalMsAa:
                {
                    if (measurement.Prefix == "NetOffice.")
                    {
                        _performanceTracker.Report(PerformanceMetricType.MicrosoftOfficeSupplyData, time,
                            measurement.Context);
                        // Leaving the switch here skips the IA2 check.
                        break;
                    }

                    if (measurement.Prefix == "IA2")
                    {
                        _performanceTracker.Report(PerformanceMetricType.UIATextPatternSupplyData, time,
                            measurement.Context);
                    }
                    break;
                }
            }
        }
    }
}
