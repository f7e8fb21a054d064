/*
 * Carries the "touch_typist:apply" action with the shared id, touchTypistId, timings and
 * clientTimestamp fields, plus a PostApplySuppressMode and an ActionLocation.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System;

#nullable enable

namespace Elvera.TouchTypist.Protocol
{
    /// <summary>
    /// If "clientTimestamp" is absent from incoming JSON, ClientTimestamp keeps its default
    /// DateTimeOffset instead of causing an error. The integer ids likewise stay 0.
    /// </summary>
    public class MessageApply : Message, ActionBaseMessage
    {
        // action
        [JsonPropertyName("action")]
        public string Action_ => "touch_typist:apply";

        // id
        [JsonPropertyName("id")]
        public int Id { get; set; }

        // touchTypistId
        [JsonPropertyName("touchTypistId")]
        public int TouchTypistId { get; set; }

        // timings
        [JsonPropertyName("timings")]
        public IList<Timing>? Timings { get; set; }

        // clientTimestamp
        [JsonPropertyName("clientTimestamp")]
        public DateTimeOffset ClientTimestamp { get; set; }

        // postApplySuppressMode
        [JsonPropertyName("postApplySuppressMode")]
        public PostApplySuppressMode PostApplySuppressMode { get; set; }

        // location
        [JsonPropertyName("location")]
        public ActionLocation Location { get; set; }
    }
}
