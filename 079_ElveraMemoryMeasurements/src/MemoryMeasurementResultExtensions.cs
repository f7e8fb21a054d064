/*
 * Treats a result as having no remaining objects when its type counts are null or empty, or every
 * counted type has zero objects.
 */
using System.Linq;
using Elvera.Utils.MemoryMeasurements;

namespace Elvera.MemoryMeasurements
{
    public static class MemoryMeasurementResultExtensions
    {
        public static bool HasNoRemainingObjects (this MemoryMeasurementResult result)
        {
            return result.TypeCounts == null || result.TypeCounts.Count == 0 || result.TypeCounts.All(t => t.Value.ObjectCount == 0);
        }
    }
}
