/*
 * Get message naming key prefixes, with an optional limit, ordering and direction. It is tagged
 * with the fixed action "storage:get".
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Elvera.StorageClient.Protocol
{
    public class MessageGet : Message, ServerMessage, ProtocolMessage
    {
        [JsonPropertyName("action")]
        public string Action_ => "storage:get";

        [JsonPropertyName("id")]
        public new int Id { get; set; }

        /// <summary>
        /// Unlike the optional fields below, this is written even when null.
        /// </summary>
        [JsonPropertyName("keyPrefixes")]
        public IList<string> KeyPrefixes { get; set; }

        /// <summary>
        /// When null, maxEntries is left out of the output; on read, a missing property stays null.
        /// </summary>
        [JsonPropertyName("maxEntries")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public int? MaxEntries { get; set; }

        /// <summary>
        /// When set, this is written through OrderByJsonConverter as "creation-time" or
        /// "expiration-time".
        /// </summary>
        [JsonPropertyName("orderBy")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public OrderBy? OrderBy { get; set; }

        [JsonPropertyName("direction")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public Direction? Direction { get; set; }
    }
}
