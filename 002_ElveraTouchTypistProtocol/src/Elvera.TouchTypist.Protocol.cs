/*
 * Defines the JSON data contracts for a touch-typist protocol: preview and revert payloads, timing
 * records between two events, server configuration, and a Root wrapper that hands the whole
 * message body to whatever converter the serializer options supply for Message. Each enum names
 * its own converter type through an attribute, so its wire form is set by that converter rather
 * than by the default enum handling. Meta exposes the protocol version as a fixed string.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using System.Collections.Concurrent;

using System.Text.Json;
using System.Text.Json.Serialization;
#nullable disable

namespace Elvera.TouchTypist.Protocol
{
    public class Preview
    {

        [JsonPropertyName(@"id")]
        public int Id { get; set; }

        [JsonPropertyName(@"position")]
        public Interval Position { get; set; }

        [JsonPropertyName(@"highlight")]
        public Interval Highlight { get; set; }

        [JsonPropertyName(@"description")]
        public string Description { get; set; }

        [JsonPropertyName(@"replacement")]
        public string Replacement { get; set; }

        /// <summary>
        /// Typed as object, so System.Text.Json reads these delta fields as a raw JsonElement and
        /// leaves interpreting them to the caller.
        /// </summary>
        [JsonPropertyName(@"delta")]
        public object Delta { get; set; }

        [JsonPropertyName(@"previewDelta")]
        public object PreviewDelta { get; set; }

        [JsonPropertyName(@"reverseDelta")]
        public object ReverseDelta { get; set; }

        /// <summary>
        /// Carries the same JSON name as Revert.RevertId, which lets a preview be matched to its
        /// later revert.
        /// </summary>
        [JsonPropertyName(@"revertId")]
        public int RevertId { get; set; }
    }
    public class Revert
    {

        [JsonPropertyName(@"revertId")]
        public int RevertId { get; set; }

        [JsonPropertyName(@"highlightBegin")]
        public int HighlightBegin { get; set; }

        [JsonPropertyName(@"highlightEnd")]
        public int HighlightEnd { get; set; }

        [JsonPropertyName(@"text")]
        public string Text { get; set; }
    }
    /// <summary>
    /// The attribute makes every Root go through RootJsonConverter, so Root never appears as its
    /// own JSON object on the wire.
    /// </summary>
    [JsonConverter(typeof(RootJsonConverter))]
    public class Root
    {
        public Message Value { get; set; }
    }
    public class RootJsonConverter : JsonConverter<Root>
    {
        /// <summary>
        /// Looks up the converter registered for Message in the options and casts it to
        /// JsonConverter&lt;Message&gt;; if the options return a converter of another type, the
        /// cast throws InvalidCastException.
        /// </summary>
        public override Root Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options)
        {
            return new Root { Value = ((JsonConverter<Message>)options.GetConverter(typeof(Message))).Read(ref reader, typeof(Message), options) };
        }

        /// <summary>
        /// Writes only the inner Message, with no wrapping object, so the output has the same shape
        /// that Read consumes.
        /// </summary>
        public override void Write(Utf8JsonWriter writer, Root value, JsonSerializerOptions options)
        {
            var obj = value.Value;

            JsonSerializer.Serialize(writer, obj, options);
        }
    }
    public class ServerConfig
    {

        [JsonPropertyName(@"isAutoOptOut")]
        public bool IsAutoOptOut { get; set; }
    }
    public class Timing
    {

        [JsonPropertyName(@"from")]
        public Event From { get; set; }

        [JsonPropertyName(@"to")]
        public Event To { get; set; }

        [JsonPropertyName(@"duration")]
        public double Duration { get; set; }
    }
}
namespace Elvera.TouchTypist.Protocol {
public static class Meta {
/// <summary>
/// Returns the same literal on every call; callers cannot change it at runtime.
/// </summary>
public static string ProtocolVersion { get { return "5.0.2"; } }
}
}
namespace Elvera.TouchTypist.Protocol
{
/// <summary>
/// Implementers must also provide Id through ProtocolMessage, plus whatever ClientMessage declares.
/// </summary>
public interface ActionBaseMessage : ClientMessage, ProtocolMessage
{
    int TouchTypistId { get; }

    IList<Timing> Timings { get; }

    DateTimeOffset ClientTimestamp { get; }

}

public interface ProtocolMessage
{
    int Id { get; }

}

[JsonConverter(typeof(ActionLocationJsonConverter))]
public enum ActionLocation
{
    Hotkey,
    Card,
    Autoapply,
    RevertCard,
    TextChange,
    TextChangeCmdZ,
    Tooltip
}


[JsonConverter(typeof(EventJsonConverter))]
public enum Event
{
    WritingStopped,
    TouchTypistTrigger,
    TouchTypistApply,
    TouchTypistRevert,
    TouchTypistShown,
    TouchTypistSkip
}


[JsonConverter(typeof(ModeJsonConverter))]
public enum Mode
{
    Off,
    Gec,
    GecProgressiveRecheck,
    GecSprawlRecheck,
    GecGrimoireRecheck,
    GecGrimoireT5Recheck,
    GecGrimoireLlamaRecheck,
    Rewrite,
    RewriteCheetah,
    UnifiedPipeline
}
[JsonConverter(typeof(PostApplySuppressModeJsonConverter))]
public enum PostApplySuppressMode
{
    All,
    OnlyCorrectness,
    CorrectnessAndCalliope,
    None
}
}
