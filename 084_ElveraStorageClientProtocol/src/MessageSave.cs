/*
 * Save message for one key and its string data, with a maximum age in seconds and that age's
 * origin. It is tagged with the fixed action "storage:save".
 */
using System.Text.Json.Serialization;

namespace Elvera.StorageClient.Protocol
{
    public class MessageSave : Message, ServerMessage, ProtocolMessage
    {
        [JsonPropertyName("action")]
        public string Action_ => "storage:save";

        [JsonPropertyName("id")]
        public new int Id { get; set; }

        [JsonPropertyName("key")]
        public string Key { get; set; }

        [JsonPropertyName("data")]
        public string Data { get; set; }

        /// <summary>
        /// Not nullable, so a missing maxAgeSeconds reads as 0, and a zero value is still written.
        /// </summary>
        [JsonPropertyName("maxAgeSeconds")]
        public int MaxAgeSeconds { get; set; }

        [JsonPropertyName("maxAgeOrigin")]
        public MaxAgeOrigin MaxAgeOrigin { get; set; }
    }
}
