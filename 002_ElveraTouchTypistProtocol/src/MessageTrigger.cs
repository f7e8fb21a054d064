/*
 * Carries the "touch_typist:trigger" request, marked ClientMessage, with a correlationId, an
 * optional Interval textScope and a Mode. Unlike the action messages it has no touchTypistId,
 * timings or timestamp.
 */
using System.Text.Json.Serialization;

#nullable enable

namespace Elvera.TouchTypist.Protocol
{
    public class MessageTrigger : Message, ClientMessage
    {
        // action
        [JsonPropertyName("action")]
        public string Action_ => "touch_typist:trigger";

        // id
        [JsonPropertyName("id")]
        public int Id { get; set; }

        // correlationId
        [JsonPropertyName("correlationId")]
        public string? CorrelationId { get; set; }

        // textScope
        [JsonPropertyName("textScope")]
        public Interval? TextScope { get; set; }

        // mode
        [JsonPropertyName("mode")]
        public Mode Mode { get; set; }
    }
}
