/*
 * Describes the "touch_typist:revertLook" action, carrying the shared id, touchTypistId, timings
 * and clientTimestamp plus an integer revertId.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System;

#nullable enable

namespace Elvera.TouchTypist.Protocol
{
    /// <summary>
    /// RevertId is a plain int, so an absent "revertId" reads back as 0 instead of causing an
    /// error.
    /// </summary>
    public class MessageRevertLook : Message, ActionBaseMessage
    {
        // action
        [JsonPropertyName("action")]
        public string Action_ => "touch_typist:revertLook";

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

        // revertId
        [JsonPropertyName("revertId")]
        public int RevertId { get; set; }
    }
}
