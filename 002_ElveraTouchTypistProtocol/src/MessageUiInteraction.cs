/*
 * Describes the "touch_typist:uiInteraction" action: the shared id, touchTypistId, timings and
 * clientTimestamp, plus hotkey and uiAction strings.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System;

#nullable enable

namespace Elvera.TouchTypist.Protocol
{
    /// <summary>
    /// Hotkey and UiAction are nullable strings with no set of allowed values, so any text, or
    /// none, passes through deserialization without checks.
    /// </summary>
    public class MessageUiInteraction : Message, ActionBaseMessage
    {
        // action
        [JsonPropertyName("action")]
        public string Action_ => "touch_typist:uiInteraction";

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

        // hotkey
        [JsonPropertyName("hotkey")]
        public string? Hotkey { get; set; }

        // uiAction
        [JsonPropertyName("uiAction")]
        public string? UiAction { get; set; }
    }
}
