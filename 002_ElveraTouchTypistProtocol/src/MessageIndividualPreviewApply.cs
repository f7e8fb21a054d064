/*
 * Describes the "touch_typist:individualPreviewApply" action: the shared id, touchTypistId,
 * timings and clientTimestamp, plus the previewId of one preview.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System;

#nullable enable

namespace Elvera.TouchTypist.Protocol
{
    /// <summary>
    /// PreviewId is a plain int, so a missing "previewId" deserializes as 0 instead of being
    /// rejected.
    /// </summary>
    public class MessageIndividualPreviewApply : Message, ActionBaseMessage
    {
        // action
        [JsonPropertyName("action")]
        public string Action_ => "touch_typist:individualPreviewApply";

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

        // previewId
        [JsonPropertyName("previewId")]
        public int PreviewId { get; set; }
    }
}
