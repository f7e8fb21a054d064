/*
 * Clear message naming key prefixes. It is written with the fixed action "storage:clear", and
 * MessageJsonConverter uses that action to route it back here on read.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Elvera.StorageClient.Protocol
{
    public class MessageClear : Message, ServerMessage, ProtocolMessage
    {
        [JsonPropertyName("action")]
        public string Action_ => "storage:clear";

        [JsonPropertyName("id")]
        public new int Id { get; set; }

        [JsonPropertyName("keyPrefixes")]
        public IList<string> KeyPrefixes { get; set; }
    }
}
