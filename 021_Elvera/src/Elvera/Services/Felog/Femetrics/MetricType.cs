namespace Elvera.Services.Felog.Femetrics
{
    /// <summary>
    /// How the back end aggregates a metric's values.
    /// </summary>
    public enum MetricType
    {
        Counter,
        Histogram,
        HistogramLike,
        Summary,
        EventCount,
    }
}
