using System;
using Microsoft.FSharp.Core;

namespace Elvera.Tracking.Statsc
{
    /// <summary>
    /// The value of one statsd metric; its case gives the statsd type (see MetricHelpers.MetricTypeName).
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract class MetricValue
    {
        public static MetricValue NewCounter(int item)
        {
            return new Counter(item);
        }

        public static MetricValue NewTimer(double item)
        {
            return new Timer(item);
        }

        [Serializable]
        public sealed class Counter : MetricValue
        {
            internal readonly int item;

            internal Counter(int item)
            {
                this.item = item;
            }

            public int Item
            {
                get { return this.item; }
            }
        }

        [Serializable]
        public sealed class Gauge : MetricValue
        {
            internal readonly int item;

            internal Gauge(int item)
            {
                this.item = item;
            }

            public int Item
            {
                get { return this.item; }
            }
        }

        [Serializable]
        public sealed class Histogram : MetricValue
        {
            internal readonly double item;

            internal Histogram(double item)
            {
                this.item = item;
            }

            public double Item
            {
                get { return this.item; }
            }
        }

        [Serializable]
        public sealed class Timer : MetricValue
        {
            internal readonly double item;

            internal Timer(double item)
            {
                this.item = item;
            }

            public double Item
            {
                get { return this.item; }
            }
        }

        [Serializable]
        public sealed class Set : MetricValue
        {
            internal readonly int item;

            internal Set(int item)
            {
                this.item = item;
            }

            public int Item
            {
                get { return this.item; }
            }
        }
    }
}
