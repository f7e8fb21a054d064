/*
 * Asks for performance tracing to be switched on or off; Enable stays true unless set otherwise.
 */
using System.Text.Json.Serialization;

namespace Elvera.MemoryMeasurements
{
    public class PerformanceTraceMeasurementRequest
    {
        public bool Enable { get; set; } = true;
    }
}
