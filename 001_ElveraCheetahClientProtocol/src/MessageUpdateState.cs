/*
 * Server message carrying a new UserState under the constant updateState action; unlike the
 * session requests, it implements ServerMessage rather than ClientMessage.
 */
using System;
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol {
    public class MessageUpdateState : Message, ServerMessage, ProtocolMessage {
        [JsonPropertyName("action")]
        public string Action_ { get { return "cheetah:updateState"; } }

        [JsonPropertyName("id")]
        public Int32 Id { get; set; }

        [JsonPropertyName("state")]
        public UserState State { get; set; }
    }
}
