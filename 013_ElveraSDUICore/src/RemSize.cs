/*
 * Holds a single float size and travels in JSON as a bare number through its converter.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
    /// <summary>
    /// A size value.
    /// </summary>
    [JsonConverter(typeof(RemSizeJsonConverter))]
    public class RemSize
    {
        public float Value { get; set; }
    }
}
