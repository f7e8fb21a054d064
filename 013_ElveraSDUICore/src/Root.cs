/*
 * Wraps a single Content value, which its converter writes with no wrapper of its own.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
    [JsonConverter(typeof(RootJsonConverter))]
    public class Root
    {
        public Content Value { get; set; }
    }
}
