/*
 * Describes the "touch_typist:appeared" action: a message id, a touchTypistId, an optional list of
 * timings and a client-side timestamp.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System;

#nullable enable

namespace Elvera.TouchTypist.Protocol
{
    /// <summary>
    /// Action_ has only a getter that returns a constant, so it is written on output but never
    /// takes an incoming value.
    /// </summary>
    public class MessageAppeared : Message, ActionBaseMessage
    {
        // action
        [JsonPropertyName("action")]
        public string Action_ => "touch_typist:appeared";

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
