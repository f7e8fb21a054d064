/*
 * JSON payload of a trigger file; a body such as {} leaves Type at SessionInstances.
 */
namespace Elvera.Utils.MemoryMeasurements
{
    public class MemoryMeasurementRequest
    {
        public MemoryMeasurementType Type { get; set; } = MemoryMeasurementType.SessionInstances;
    }
}
