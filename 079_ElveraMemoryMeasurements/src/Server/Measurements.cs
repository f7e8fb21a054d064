using Elvera.Common.Logging;
using Elvera.Utils.MemoryMeasurements;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
namespace Elvera.MemoryMeasurements.Server
{
    public class Measurements
    {
        private static readonly ILogger _logger = LoggingManager.GetLogger<Measurements>();
        /// <summary>
        /// This nested record, not the namespace-level one, is what gets serialized here.
        /// </summary>
        public record MemoryMeasurementResult(Dictionary<string, TypeMemoryData> TypeCounts, string ErrorMessage);

        /// <summary>
        /// Returns an empty result containing only an error message.
        /// This class is used to exercise Stopping_Stopped and StopCollections codepaths in Elvera.Runtime.Startup.Server
        /// </summary>
        public static string GetSessionRelatedInstancesJson()
        {
            _logger.Info("DotMemory profiling is not enabled in this build");
            // Always an empty map with an error message; readers applying HasNoRemainingObjects
            // will see no remaining objects.
            return JsonSerializer.Serialize(new MemoryMeasurementResult(new Dictionary<string, TypeMemoryData>(), "DotMemory profiling is not enabled in this build"));
        }

        /// <summary>
        /// Writes an empty result containing only an error message to sessionBasedInstances.json.
        /// This class is used to exercise Stopping_Stopped and StopCollections codepaths in Elvera.Runtime.Startup.Server
        /// </summary>
        public static void MeasureSessionRelatedInstances()
        {
            try
            {
                var measureResult = GetSessionRelatedInstancesJson();
                // Needs the snapshot directory to exist; this method does not create it.
                var fileName = Path.Combine(MemoryMeasurementConstants.SnapshotDirectory, MemoryMeasurementConstants.SessionBasedInstancesFileName);
                // Overwrites any earlier file of the same name.
                File.WriteAllText(fileName, measureResult);
            }
            catch (Exception ex)
            {
                // Failures are only logged, so callers cannot tell the file was not written.
                _logger.Info($"Exception while writing MeasureSessionRelatedInstances file: {ex}");
            }
        }

        /// <summary>
        /// GetTypes throws ReflectionTypeLoadException when an assembly has types that cannot load;
        /// nothing here catches it.
        /// </summary>
        private static IEnumerable<Type> GetTypesToTest()
            => AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(assembly => assembly.GetTypes())
                .Where(type => type.GetCustomAttributes(typeof(SessionBasedInstanceType)).Any());
    }
}
