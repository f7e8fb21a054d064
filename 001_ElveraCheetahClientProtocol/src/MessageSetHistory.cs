/*
 * Server message that fills the client's history with cards, each holding text, optional voice
 * text, references and a title. The title's JSON shape depends on its kind field, so the abstract
 * title class carries a converter that reads kind first and then deserializes the matching
 * subclass, a user prompt or an action. Writing goes through the runtime subclass, whose fixed
 * kind property supplies the discriminator.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol
{
    // Message type sent by the server to set user interactions history and user settings (e.g. after connection is established to initiate UI state).
    public class MessageSetHistory : Message, ServerMessage, ProtocolMessage
    {
        [JsonPropertyName("action")]
        public string Action_ => "cheetah:setHistory";

        [JsonPropertyName("id")]
        public int Id { get; set; }

        [JsonPropertyName("cards")]
        public IList<MessageSetHistoryCard> Cards { get; set; }
    }

    public class MessageSetHistoryCard
    {
        [JsonPropertyName("id")]
        public string Id { get; set; }

        [JsonPropertyName("text")]
        public Text Text { get; set; }

        [JsonPropertyName("withVoiceText")]
        public Text WithVoiceText { get; set; }

        [JsonPropertyName("title")]
        public MessageSetHistoryCardTitle Title { get; set; }

        [JsonPropertyName("references")]
        public IList<Reference> References { get; set; }

        /// <summary>
        /// Nullable so that an absent flag stays distinct from false; it is omitted on write while
        /// null.
        /// </summary>
        [JsonPropertyName("showVoiceTextByDefault")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public bool? ShowVoiceTextByDefault { get; set; }
    }

    [JsonConverter(typeof(MessageSetHistoryCardTitleJsonConverter))]
    public abstract class MessageSetHistoryCardTitle
    {
        protected MessageSetHistoryCardTitle()
        {
        }
    }

    public class MessageSetHistoryCardTitleJsonConverter : JsonConverter<MessageSetHistoryCardTitle>
    {
        public override MessageSetHistoryCardTitle Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // Utf8JsonReader is a struct, so this copy keeps its position at the start of the
            // title object for the second, typed pass.
            var oldReader = reader;
            // Parsing the whole value moves the caller's reader past the object, which is where a
            // converter must leave it.
            var doc = JsonDocument.ParseValue(ref reader);
            var root = doc.RootElement;
            // GetProperty throws when the object has no kind, and GetString throws when kind is
            // not a string.
            root = root.GetProperty("kind");
            string kind = root.GetString();

            switch (kind)
            {
                case "userPrompt":
                    return JsonSerializer.Deserialize<MessageSetHistoryCardTitleUserPrompt>(ref oldReader, options);
                case "action":
                    return JsonSerializer.Deserialize<MessageSetHistoryCardTitleAction>(ref oldReader, options);
                default:
                    // Any other kind, including a JSON null, throws and fails the read of the
                    // whole history message.
                    throw new ArgumentException($"Bad Kind value: {kind}");
            }
        }

        public override void Write(Utf8JsonWriter writer, MessageSetHistoryCardTitle value, JsonSerializerOptions options)
        {
            // Serializing against the runtime type writes the subclass's own properties, including
            // its kind, instead of the empty abstract base.
            JsonSerializer.Serialize(writer, (object) value, value.GetType(), options);
        }
    }

    public class MessageSetHistoryCardTitleAction : MessageSetHistoryCardTitle
    {
        /// <summary>
        /// Get-only, so it is written but not read back; the converter has already used it to
        /// choose this class.
        /// </summary>
        [JsonPropertyName("kind")]
        public string Kind => "action";

        [JsonPropertyName("iconUrl")]
        public string IconUrl { get; set; }

        [JsonPropertyName("label")]
        public string Label { get; set; }
    }

    public class MessageSetHistoryCardTitleUserPrompt : MessageSetHistoryCardTitle
    {
        [JsonPropertyName("kind")]
        public string Kind => "userPrompt";

        [JsonPropertyName("text")]
        public string Text { get; set; }
    }
}
