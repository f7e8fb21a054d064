using System;
using Microsoft.FSharp.Collections;

namespace Elvera.Api
{
    public static partial class Metrics
    {
        /// <summary>How often the collected round trips are summed up in the log.</summary>
        internal static readonly TimeSpan PushInterval = TimeSpan.FromMinutes(1.0);

        /// <summary>
        /// Adds a round trip in milliseconds; once a push interval has passed since the last push, logs the
        /// count, min, max, range, mean and deviation of the round trips and starts a new list.
        /// </summary>
        internal static Tuple<FSharpList<int>, DateTime> submitMeasurement(FSharpList<int> measurements, DateTime lastPushTime, int measurement)
        {
            FSharpList<int> all = FSharpList<int>.Cons(measurement, measurements);
            DateTime now = DateTime.Now;
            if (now - lastPushTime < PushInterval)
                return new Tuple<FSharpList<int>, DateTime>(all, lastPushTime);
            foreach (var metric in calculateMetrics(all))
                metricsLogger.Info("capi latency {0}: {1}", metric.Key, metric.Value);
            return new Tuple<FSharpList<int>, DateTime>(FSharpList<int>.Empty, now);
        }
    }
}
