/*
 * Client message that ends a session, sent with the constant endSession action and a numeric id
 * the caller sets.
 */
using System;
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol {
    public class MessageEndSession : Message, ClientMessage, ProtocolMessage {
        /// <summary>
        /// Getter-only, so the constant is serialized but nothing is assigned to it when reading
        /// JSON.
        /// </summary>
        [JsonPropertyName("action")]
        public string Action_ { get { return "cheetah:endSession"; } }

        [JsonPropertyName("id")]
        public Int32 Id { get; set; }
    }
}
