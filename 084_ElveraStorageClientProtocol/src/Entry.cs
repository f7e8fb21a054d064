/*
 * Key and data pair, both strings, carried in the list of an entries message.
 */
using System.Text.Json.Serialization;

namespace Elvera.StorageClient.Protocol
{
    public class Entry
    {
        [JsonPropertyName("key")]
        public string Key { get; set; }

        [JsonPropertyName("data")]
        public string Data { get; set; }
    }
}
