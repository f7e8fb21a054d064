/*
 * Holds the shared snapshot directory, file name prefixes and wildcard patterns that trigger and
 * snapshot files are named and searched by.
 */
using System.IO;

namespace Elvera.MemoryMeasurements
{
    public static class MemoryMeasurementConstants
    {
        /// <summary>
        /// Resolved once, from the working directory at first use of the class, so later directory
        /// changes do not move it.
        /// </summary>
        public static string SnapshotDirectory { get; } = Path.Combine(Directory.GetCurrentDirectory(), "TEMP");
        public const string TriggerFilePrefix = "trigger_memory_measurement_";
        public const string SnapshotFilePrefix = "snapshot_memory_measurement_";
        public const string SessionBasedInstancesFileName = "sessionBasedInstances.json";
        public const string PerformanceTraceTriggerFilePrefix = "trigger_performance_trace_";
        public static string TriggerFilePattern => $"{TriggerFilePrefix}*.txt";
        public static string SnapshotFilePattern => $"{SnapshotFilePrefix}*.json";
        public static string PerformanceTraceTriggerFilePattern => $"{PerformanceTraceTriggerFilePrefix}*.txt";
    }
}
