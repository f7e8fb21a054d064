/*
 * Contract for a sink that records one elapsed time for a performance metric type.
 */
using System;

namespace Elvera.Desktop.Gnar.PerformanceMetrics
{
    public interface IPerformanceMetricStorage
    {
        void AddMetric(PerformanceMetricType metric, TimeSpan value);
    }
}
