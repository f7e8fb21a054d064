/*
 * Client request to search for references, carrying the action tag, an id and a URL that is left
 * out of the JSON while it is null.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol
{
    // Message type sent by the client to search for references.
    public class MessageSearchReferences : Message, ClientMessage, ProtocolMessage
    {
        [JsonPropertyName("action")]
        public string Action_ => "cheetah:searchReferences";

        [JsonPropertyName("id")]
        public int Id { get; set; }

        /// <summary>
        /// Because null is the default for a string, a search with no URL sends only action and id.
        /// </summary>
        [JsonPropertyName("url")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public string Url { get; set; }
    }
}
