using System;

namespace Elvera.Tracking.Metrics
{
    /// <summary>
    /// Counts the events of one enum of metrics.
    /// </summary>
    public interface IMetricLogger<in TMetric> where TMetric : Enum
    {
        void Increment(TMetric metric);
    }
}
