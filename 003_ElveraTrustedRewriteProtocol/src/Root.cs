/*
 * Wraps a single Message so a whole payload can be read or written as Root; both directions defer
 * to the Message handling and add no JSON of their own.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.TrustedRewrite.Protocol
{
    [JsonConverter(typeof(Elvera.TrustedRewrite.Protocol.RootJsonConverter))]
    public class Root
    {

        public Message Value { get; set; }
    }

    public class RootJsonConverter : JsonConverter<Elvera.TrustedRewrite.Protocol.Root>
    {

        /// <inheritdoc/>
        public override Elvera.TrustedRewrite.Protocol.Root Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            var value = new Elvera.TrustedRewrite.Protocol.Root();
            // Uses the Message converter from options, so the action-based dispatch picks the
            // concrete class.
            value.Value = ((JsonConverter<Elvera.TrustedRewrite.Protocol.Message>)options.GetConverter(typeof(Elvera.TrustedRewrite.Protocol.Message))).Read(ref reader, typeof(Elvera.TrustedRewrite.Protocol.Message), options);
            return value;
        }

        /// <inheritdoc/>
        public override void Write(Utf8JsonWriter writer, Elvera.TrustedRewrite.Protocol.Root value, JsonSerializerOptions options)
        {
            var valueValue = value.Value;
            // Serializes the inner message directly, so the output is the message object itself
            // with no wrapper property.
            JsonSerializer.Serialize(writer, valueValue, options);
        }
    }
}
