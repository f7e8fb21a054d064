using Elvera.Services.Felog.Femetrics;

namespace Elvera.Services.Felog.Metrics
{
    /// <summary>
    /// Takes metric values to be sent with the app's metrics.
    /// </summary>
    public interface IMetricCollector
    {
        void Report(MetricValue metricValue);
    }
}
