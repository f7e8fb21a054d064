/*
 * Wraps one Message so a top-level payload decodes through the message converters.
 */
using System.Text.Json.Serialization;

namespace Elvera.StorageClient.Protocol
{
    [JsonConverter(typeof(RootJsonConverter))]
    public class Root
    {
        public Message Value { get; set; }
    }
}
