/*
 * Reads and writes the protocol's message family as JSON, choosing the concrete message class from
 * the string in its "action" property. Read scans a copy of the reader for that property, then
 * hands the untouched original reader to the matching class's converter, so that class parses the
 * whole object itself. Write serializes by runtime type, so the concrete class's own properties,
 * including its fixed action string, are what appear.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.TrustedRewrite.Protocol
{
    [JsonConverter(typeof(Elvera.TrustedRewrite.Protocol.MessageJsonConverter))]
    public abstract class Message : ProtocolMessage
    {

        // Each message lists ProtocolMessage again with its own settable Id, which this reads.
        [JsonPropertyName("id")]
        public int Id => ((ProtocolMessage)this).Id;

        [JsonPropertyName("debugInfo")]
        public Elvera.TrustedRewrite.Protocol.Json DebugInfoOptional { get; }
    }

    /// JSON converter for Elvera.TrustedRewrite.Protocol.Message.
    public class MessageJsonConverter : JsonConverter<Elvera.TrustedRewrite.Protocol.Message>
    {

        /// <summary>
        /// The only allowed utf8 bytes to represent public `Action` in Elvera.TrustedRewrite.Protocol.Message.
        /// </summary>
        private static readonly byte[] TypeDiscriminator = System.Text.Encoding.UTF8.GetBytes("action");

        /// <inheritdoc/>
        public override Elvera.TrustedRewrite.Protocol.Message Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            if (reader.TokenType != JsonTokenType.StartObject)
            {
                throw new System.Text.Json.JsonException("Expected StartObject token");
            }

            // Utf8JsonReader is a struct, so this copy advances on its own and the original reader
            // stays on the StartObject token for the later dispatch.
            Utf8JsonReader objectReader = reader;
            string type = null;
            while (objectReader.Read())
            {
                if (objectReader.TokenType == JsonTokenType.PropertyName)
                {
                    // Only top-level property names are compared: every other property's value,
                    // nested objects included, is skipped, so an "action" key inside a nested
                    // object is never matched.
                    if (objectReader.ValueTextEquals(TypeDiscriminator))
                    {
                        objectReader.Read();
                        type = objectReader.GetString();
                        break;
                    }
                    else
                    {
                        objectReader.TrySkip();
                    }
                }
            }

            // Also reached when "action" holds JSON null, since GetString returns null for a null
            // token.
            if (type == null)
            {
                throw new System.Text.Json.JsonException("Missing required property: action");
            }

            // Example: {"action":"trusted_rewrite:forget","id":3,"trustedRangeId":7} becomes a
            // MessageForget read from the opening brace.
            switch (type)
            {
                case "trusted_rewrite:prime":
                    return ((JsonConverter<Elvera.TrustedRewrite.Protocol.MessagePrime>)options.GetConverter(typeof(Elvera.TrustedRewrite.Protocol.MessagePrime))).Read(ref reader, typeof(Elvera.TrustedRewrite.Protocol.MessagePrime), options);
                case "trusted_rewrite:primed":
                    return ((JsonConverter<Elvera.TrustedRewrite.Protocol.MessagePrimed>)options.GetConverter(typeof(Elvera.TrustedRewrite.Protocol.MessagePrimed))).Read(ref reader, typeof(Elvera.TrustedRewrite.Protocol.MessagePrimed), options);
                case "trusted_rewrite:forget":
                    return ((JsonConverter<Elvera.TrustedRewrite.Protocol.MessageForget>)options.GetConverter(typeof(Elvera.TrustedRewrite.Protocol.MessageForget))).Read(ref reader, typeof(Elvera.TrustedRewrite.Protocol.MessageForget), options);
                case "trusted_rewrite:forgotten":
                    return ((JsonConverter<Elvera.TrustedRewrite.Protocol.MessageForgotten>)options.GetConverter(typeof(Elvera.TrustedRewrite.Protocol.MessageForgotten))).Read(ref reader, typeof(Elvera.TrustedRewrite.Protocol.MessageForgotten), options);
                default:
                    // An unknown action raises ArgumentException rather than JsonException, so
                    // callers catching only JSON errors will not catch it.
                    throw new System.ArgumentException(string.Format("Bad Action_ value: {0}", type));
            }
        }

        /// <inheritdoc/>
        public override void Write(Utf8JsonWriter writer, Elvera.TrustedRewrite.Protocol.Message value, JsonSerializerOptions options)
        {
            // Passing value.GetType() makes the serializer use the concrete class's properties
            // rather than those of Message.
            JsonSerializer.Serialize(writer, value, value.GetType(), options);
        }
    }
}
