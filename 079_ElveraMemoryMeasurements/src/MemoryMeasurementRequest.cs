/*
 * Carries which kind of memory measurement is being requested, as a MemoryMeasurementType value.
 */
using System.Text.Json.Serialization;
using Elvera.Utils.MemoryMeasurements;

namespace Elvera.MemoryMeasurements
{
    public class MemoryMeasurementRequest
    {
        public MemoryMeasurementType Type { get; set; }
    }

}
