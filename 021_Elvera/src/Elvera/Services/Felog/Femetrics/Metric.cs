/*
 * Immutable pair of a metric name and its MetricType; NewCounter is a shorthand that builds one
 * with MetricType.Counter.
 */
using System;

namespace Elvera.Services.Felog.Femetrics
{
    public readonly struct Metric
    {
        public Metric(string name, MetricType type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; }

        public MetricType Type { get; }

        public static Metric NewCounter(string name)
        {
            return new Metric(name: name, type: MetricType.Counter);
        }
    }
}
