/*
 * Holds the "touch_typist:result" message, the only class here marked ServerMessage. It carries
 * result text, an Interval textScope, lists of reverts, previews and integer alertsToQuickApply, a
 * Mode and an integer rev. It shares correlationId, textScope and mode with MessageTrigger.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

#nullable enable

namespace Elvera.TouchTypist.Protocol
{
    /// <summary>
    /// Delta and TransformJson are typed object, so on read System.Text.Json fills them with
    /// JsonElement values holding the raw JSON. Callers have to inspect those elements instead of
    /// casting to a model type.
    /// </summary>
    public class MessageResult : Message, ServerMessage
    {
        // action
        [JsonPropertyName("action")]
        public string Action_ => "touch_typist:result";

        // id
        [JsonPropertyName("id")]
        public int Id { get; set; }

        // touchTypistId
        [JsonPropertyName("touchTypistId")]
        public int TouchTypistId { get; set; }

        // correlationId
        [JsonPropertyName("correlationId")]
        public string? CorrelationId { get; set; }

        // text
        [JsonPropertyName("text")]
        public string? Text { get; set; }

        // delta
        [JsonPropertyName("delta")]
        public object? Delta { get; set; }

        // transformJson
        [JsonPropertyName("transformJson")]
        public object? TransformJson { get; set; }

        // textScope
        [JsonPropertyName("textScope")]
        public Interval? TextScope { get; set; }

        // reverts
        [JsonPropertyName("reverts")]
        public IList<Revert>? Reverts { get; set; }

        // mode
        [JsonPropertyName("mode")]
        public Mode Mode { get; set; }

        // previews
        [JsonPropertyName("previews")]
        public IList<Preview>? Previews { get; set; }

        // rev
        [JsonPropertyName("rev")]
        public int Rev { get; set; }

        // alertsToQuickApply
        [JsonPropertyName("alertsToQuickApply")]
        public IList<int>? AlertsToQuickApply { get; set; }
    }
}
