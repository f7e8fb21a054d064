/*
 * Reads and writes every message kind through one abstract base, choosing the concrete class from
 * the string in the "action" property. On read, MessageJsonConverter scans a copy of the reader
 * for that property. It then hands the untouched original reader to the converter that the options
 * return for the matching class. On write it serializes by the object's runtime type, and each
 * concrete class has a constant Action_ that emits the text Read looks for. A new message kind
 * needs a class with its Action_ text and a matching case in the Read switch.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

#nullable enable

namespace Elvera.TouchTypist.Protocol
{
    /// <summary>
    /// Attaches MessageJsonConverter to the Message type, so values declared as Message are routed
    /// through it.
    /// </summary>
    [JsonConverter(typeof(MessageJsonConverter))]
    public abstract class Message : ProtocolMessage
    {
        protected Message()
        {
        }

        // id: each message lists ProtocolMessage again with its own settable Id, which this reads.
        [JsonPropertyName("id")]
        public int Id => ((ProtocolMessage)this).Id;
    }

    public class MessageJsonConverter : JsonConverter<Message>
    {
        /// <summary>
        /// UTF-8 bytes of the property name, built once so that ValueTextEquals can compare raw
        /// property-name bytes without allocating a string for each property.
        /// </summary>
        private static readonly byte[] TypeDiscriminator = System.Text.Encoding.UTF8.GetBytes("action");

        public override Message Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options)
        {
            if (reader.TokenType != JsonTokenType.StartObject)
                throw new JsonException("Expected StartObject token");

            // Utf8JsonReader is a struct, so this copies its position. Scanning the copy leaves
            // reader on StartObject, which the delegated Read below needs in order to parse the
            // object from its start.
            var readerClone = reader;
            string? _type = null;

            while (readerClone.Read())
            {
                if (readerClone.TokenType != JsonTokenType.PropertyName)
                    continue;

                // TrySkip on a property name skips that property's whole value, including nested
                // objects and arrays, so only top-level names are compared. In
                // {"timings":[...],"action":"touch_typist:apply"} the array is skipped and the
                // second name matches.
                if (!readerClone.ValueTextEquals(TypeDiscriminator))
                {
                    readerClone.TrySkip();
                    continue;
                }

                // Steps onto the value. GetString throws if the value is not a string, while a
                // JSON null gives null, which the check below reports as missing.
                readerClone.Read();
                _type = readerClone.GetString();
                break;
            }

            if (_type == null)
                throw new JsonException("Missing required property: action");

            switch (_type)
            {
                case "touch_typist:trigger":
                    // Passes the original reader, so the concrete converter consumes the whole
                    // object, action property included. The cast and both typeof arguments must
                    // name the same class, or the cast fails.
                    return ((JsonConverter<MessageTrigger>)options.GetConverter(typeof(MessageTrigger))).Read(ref reader, typeof(MessageTrigger), options);
                case "touch_typist:result":
                    return ((JsonConverter<MessageResult>)options.GetConverter(typeof(MessageResult))).Read(ref reader, typeof(MessageResult), options);
                case "touch_typist:apply":
                    return ((JsonConverter<MessageApply>)options.GetConverter(typeof(MessageApply))).Read(ref reader, typeof(MessageApply), options);
                case "touch_typist:revert":
                    return ((JsonConverter<MessageRevert>)options.GetConverter(typeof(MessageRevert))).Read(ref reader, typeof(MessageRevert), options);
                case "touch_typist:revertLook":
                    return ((JsonConverter<MessageRevertLook>)options.GetConverter(typeof(MessageRevertLook))).Read(ref reader, typeof(MessageRevertLook), options);
                case "touch_typist:revertClosed":
                    return ((JsonConverter<MessageRevertClosed>)options.GetConverter(typeof(MessageRevertClosed))).Read(ref reader, typeof(MessageRevertClosed), options);
                case "touch_typist:individualPreviewLook":
                    return ((JsonConverter<MessageIndividualPreviewLook>)options.GetConverter(typeof(MessageIndividualPreviewLook))).Read(ref reader, typeof(MessageIndividualPreviewLook), options);
                case "touch_typist:individualPreviewApply":
                    return ((JsonConverter<MessageIndividualPreviewApply>)options.GetConverter(typeof(MessageIndividualPreviewApply))).Read(ref reader, typeof(MessageIndividualPreviewApply), options);
                case "touch_typist:individualPreviewDismiss":
                    return ((JsonConverter<MessageIndividualPreviewDismiss>)options.GetConverter(typeof(MessageIndividualPreviewDismiss))).Read(ref reader, typeof(MessageIndividualPreviewDismiss), options);
                case "touch_typist:individualPreviewClosed":
                    return ((JsonConverter<MessageIndividualPreviewClosed>)options.GetConverter(typeof(MessageIndividualPreviewClosed))).Read(ref reader, typeof(MessageIndividualPreviewClosed), options);
                case "touch_typist:uiInteraction":
                    return ((JsonConverter<MessageUiInteraction>)options.GetConverter(typeof(MessageUiInteraction))).Read(ref reader, typeof(MessageUiInteraction), options);
                case "touch_typist:cardPreviewLooked":
                    return ((JsonConverter<MessageCardPreviewLooked>)options.GetConverter(typeof(MessageCardPreviewLooked))).Read(ref reader, typeof(MessageCardPreviewLooked), options);
                case "touch_typist:appeared":
                    return ((JsonConverter<MessageAppeared>)options.GetConverter(typeof(MessageAppeared))).Read(ref reader, typeof(MessageAppeared), options);
                case "touch_typist:skipped":
                    return ((JsonConverter<MessageSkipped>)options.GetConverter(typeof(MessageSkipped))).Read(ref reader, typeof(MessageSkipped), options);
                case "touch_typist:tooltipInfoPressed":
                    return ((JsonConverter<MessageTooltipInfoPressed>)options.GetConverter(typeof(MessageTooltipInfoPressed))).Read(ref reader, typeof(MessageTooltipInfoPressed), options);
                default:
                    throw new ArgumentException($"Bad Action_ value: {_type}");
            }
        }

        public override void Write(
            Utf8JsonWriter writer,
            Message value,
            JsonSerializerOptions options)
        {
            // Passing value.GetType() makes the serializer write the concrete class's properties,
            // not just the members declared on the abstract Message.
            JsonSerializer.Serialize(writer, value, value.GetType(), options);
        }
    }
}
