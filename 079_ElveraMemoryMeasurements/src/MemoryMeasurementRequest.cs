using System.Text.Json.Serialization;

namespace Elvera.MemoryMeasurements
{
    public class MemoryMeasurementRequest
    {
        /// <summary>
        /// Selects which kind of measurement is asked for.
        /// </summary>
        public MemoryMeasurementType Type { get; set; }
    }

}
