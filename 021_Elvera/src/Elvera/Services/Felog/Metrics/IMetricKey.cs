/*
 * Names a metric; MetricValue accepts one in place of a Metric.
 */
namespace Elvera.Services.Felog.Metrics
{
    public interface IMetricKey
    {
        string Name { get; }
        
    }
}
