using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Disposables;
using System.Runtime.CompilerServices;

namespace Elvera.AddIn.Connect
{
    /// <summary>
    /// How long the add-in holds Office's thread while Office loads it: each measured call adds its
    /// time under its caller's name; the start-up metrics read the totals once the UI is up.
    /// </summary>
    public static class ThreadUsageTracker
    {
        private static readonly ConcurrentDictionary<string, long> measured = new ConcurrentDictionary<string, long>();
        private static readonly ConcurrentDictionary<string, bool> measuredOnce = new ConcurrentDictionary<string, bool>();
        private static readonly ConcurrentDictionary<IndividualMeasurementType, int> individual =
            new ConcurrentDictionary<IndividualMeasurementType, int>();

        /// <summary>Adds the time until disposal to the caller's total.</summary>
        public static IDisposable Measure([CallerMemberName] string name = "")
        {
            var stopwatch = Stopwatch.StartNew();
            return Disposable.Create(() => measured.AddOrUpdate(name, stopwatch.ElapsedMilliseconds, (_, total) => total + stopwatch.ElapsedMilliseconds));
        }

        /// <summary>Like <see cref="Measure"/>, for the caller's first call only (ribbon callbacks repeat).</summary>
        public static IDisposable OneTimeMeasure([CallerMemberName] string name = "")
        {
            return measuredOnce.TryAdd(name, true) ? Measure(name) : Disposable.Empty;
        }

        public static void SaveIndividualMeasurement(IndividualMeasurementType type, TimeSpan elapsed)
        {
            individual[type] = (int)elapsed.TotalMilliseconds;
        }

        public static int? GetIndividualMeasurement(IndividualMeasurementType type)
        {
            return individual.TryGetValue(type, out var value) ? value : (int?)null;
        }

        public static MetricsStatistics GetMeasuredData()
        {
            var detailed = measured.ToDictionary(x => x.Key, x => (int)x.Value);
            return new MetricsStatistics(detailed.Values.Sum(), detailed);
        }
    }
}
