/*
 * Client message asking for the current state, sent with the constant getState action and a
 * caller-set id.
 */
using System;
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol {
    public class MessageGetState : Message, ClientMessage, ProtocolMessage {
        [JsonPropertyName("action")]
        public string Action_ { get { return "cheetah:getState"; } }

        [JsonPropertyName("id")]
        public Int32 Id { get; set; }
    }
}
