/*
 * Server reply to a references search, echoing an id and a prompt id and carrying the list of
 * found references; none of its properties carries an ignore attribute, so a null list is not
 * skipped by this class.
 */
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol
{
    // Message type sent by the server with the references search results.
    public class MessageSearchReferencesResult : Message, ServerMessage, ProtocolMessage
    {
        [JsonPropertyName("action")]
        public string Action_ => "cheetah:searchReferencesResult";

        [JsonPropertyName("id")]
        public int Id { get; set; }

        [JsonPropertyName("promptId")]
        public int PromptId { get; set; }

        [JsonPropertyName("references")]
        public IList<Reference> References { get; set; }
    }
}
