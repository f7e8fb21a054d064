/*
 * Message carrying a list of key and data entries, tagged with the fixed action "storage:entries"
 * so MessageJsonConverter can select this type.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Elvera.StorageClient.Protocol
{
    public class MessageEntries : Message, ClientMessage, ProtocolMessage
    {
        [JsonPropertyName("action")]
        public string Action_ => "storage:entries";

        [JsonPropertyName("id")]
        public new int Id { get; set; }

        [JsonPropertyName("data")]
        public IList<Entry> Data { get; set; }
    }
}
