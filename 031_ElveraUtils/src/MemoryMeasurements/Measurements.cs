/*
 * Writes the string GetSessionRelatedInstancesJson returns to sessionBasedInstances.json in the
 * server's snapshot directory, and logs and swallows any failure. GetTypesToTest scans every
 * loaded assembly for types marked with SessionBasedInstanceType.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

using Elvera.Common.Logging;

namespace Elvera.Utils.MemoryMeasurements
{
    public class Measurements
    {
        private static readonly ILogger _logger = LoggingManager.GetLogger<Measurements>();
        private const string _fileName = "sessionBasedInstances.json";

        public static string GetSessionRelatedInstancesJson()
        {
            return string.Empty;
        }

        public static void MeasureSessionRelatedInstances()
        {
            try
            {
                string json = GetSessionRelatedInstancesJson();
                // The folder comes from MemoryMeasurementServer.SnapshotDirectory, which the
                // server constructor creates; if it is missing, the write throws and the catch
                // below logs it. An existing file of the same name is overwritten.
                File.WriteAllText(Path.Combine(MemoryMeasurementServer.SnapshotDirectory, _fileName), json);
            }
            catch (Exception ex)
            {
                _logger.Info($"Exception while writing MeasureSessionRelatedInstances file: {ex}");
            }
        }

        private static IEnumerable<Type> GetTypesToTest()
        {
            return from type in AppDomain.CurrentDomain.GetAssemblies().SelectMany(assembly => assembly.GetTypes())
                   where type.GetCustomAttributes(typeof(SessionBasedInstanceType)).Any()
                   select type;
        }
    }
}
