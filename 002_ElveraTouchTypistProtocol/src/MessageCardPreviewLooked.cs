/*
 * Describes the "touch_typist:cardPreviewLooked" action, carrying only the shared id,
 * touchTypistId, timings and clientTimestamp fields.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System;

#nullable enable

namespace Elvera.TouchTypist.Protocol
{
    /// <summary>
    /// Timings is nullable, and a missing or null "timings" property leaves it null, so code
    /// reading the list has to check before iterating.
    /// </summary>
    public class MessageCardPreviewLooked : Message, ActionBaseMessage
    {
        // action
        [JsonPropertyName("action")]
        public string Action_ => "touch_typist:cardPreviewLooked";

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
    }
}
