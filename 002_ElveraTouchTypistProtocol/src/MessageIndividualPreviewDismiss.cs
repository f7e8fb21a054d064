/*
 * Describes the "touch_typist:individualPreviewDismiss" action, holding the shared id,
 * touchTypistId, timings and clientTimestamp plus an integer previewId.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System;

#nullable enable

namespace Elvera.TouchTypist.Protocol
{
    /// <summary>
    /// Deserialization picks this class purely from its Action_ text, because its properties match
    /// the other preview messages one for one.
    /// </summary>
    public class MessageIndividualPreviewDismiss : Message, ActionBaseMessage
    {
        // action
        [JsonPropertyName("action")]
        public string Action_ => "touch_typist:individualPreviewDismiss";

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
