/*
 * Describes the "touch_typist:revertClosed" action with the shared id, touchTypistId, timings and
 * clientTimestamp fields and an integer revertId.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System;

#nullable enable

namespace Elvera.TouchTypist.Protocol
{
    /// <summary>
    /// Its properties match MessageRevertLook exactly, so only the Action_ text decides which class
    /// Read builds.
    /// </summary>
    public class MessageRevertClosed : Message, ActionBaseMessage
    {
        // action
        [JsonPropertyName("action")]
        public string Action_ => "touch_typist:revertClosed";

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
