/*
 * Wraps a string identifier so that JSON carries it as a bare string rather than as an object.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
    [JsonConverter(typeof(IdJsonConverter))]
    public class Id
    {
        public string Value { get; set; }
    }
}
