/*
 * Describes the JSON form of a feedback message: a fixed action tag, a numeric id, a feedback kind
 * and two optional strings. The feedback kind enum is turned into and read from lower-camel JSON
 * strings by its own converter, which is bound through an attribute on the enum. UserPrompt pairs
 * a string id with an argument definition.
 */
namespace Elvera.CheetahClient.Protocol
{
    using System;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using ActionArgDef = Elvera.DisposableCheetah.Protocol.ActionArgDef;

    public class MessageFeedback : Message, ProtocolMessage
    {
        /// <summary>
        /// Getter-only, so it always serializes as the same tag; System.Text.Json ignores read-only
        /// properties when deserializing, so an incoming action value is not checked against it.
        /// </summary>
        [JsonPropertyName("action")]
        public String Action_
        {
            get
            {
                return "cheetah:feedback";
            }
        }


        [JsonPropertyName("id")]
        public int Id { get; set; }

        [JsonPropertyName("actionId")]
        public MessageFeedbackActionId ActionId { get; set; }

        /// <summary>
        /// WhenWritingDefault drops a null string from the output, so the key is left out rather
        /// than written as null.
        /// </summary>
        [JsonPropertyName("contextId")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public String ContextId { get; set; }

        [JsonPropertyName("itemName")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public String ItemName { get; set; }
    }

    /// <summary>
    /// Because the converter is attached to the enum type itself, it applies wherever this enum is
    /// serialized, with no registration in the options.
    /// </summary>
    [JsonConverter(typeof(MessageFeedbackActionIdJsonConverter))]
    public enum MessageFeedbackActionId
    {
        Click,
        Copy,
        Dismiss,
        Insert,
        Look,
        ReportDislike,
        ReportOffensive,
    }

    public  class MessageFeedbackActionIdJsonConverter : JsonConverter<MessageFeedbackActionId> 
    {
        public override MessageFeedbackActionId Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // A null token yields null and falls to the default case; matching is case-sensitive,
            // so "Click" also throws.
            var value = JsonSerializer.Deserialize<String>(ref reader, options);
            switch (value) 
            {
            case "click":
                return MessageFeedbackActionId.Click;
            case "copy":
                return MessageFeedbackActionId.Copy;
            case "dismiss":
                return MessageFeedbackActionId.Dismiss;
            case "insert":
                return MessageFeedbackActionId.Insert;
            case "look":
                return MessageFeedbackActionId.Look;
            case "reportDislike":
                return MessageFeedbackActionId.ReportDislike;
            case "reportOffensive":
                return MessageFeedbackActionId.ReportOffensive;
            default : 
                throw new ArgumentException(String.Format("Bad MessageFeedbackActionId value: {0}", value));
            }
        }

        public override void Write(Utf8JsonWriter writer, MessageFeedbackActionId value, JsonSerializerOptions options)
        {
            // Each string written here must match its case in Read exactly, or values written by
            // this converter will not read back; edit both switches together.
            switch (value) 
            {
            case MessageFeedbackActionId.Click:
                JsonSerializer.Serialize(writer, "click", options);
                break;
            case MessageFeedbackActionId.Copy:
                JsonSerializer.Serialize(writer, "copy", options);
                break;
            case MessageFeedbackActionId.Dismiss:
                JsonSerializer.Serialize(writer, "dismiss", options);
                break;
            case MessageFeedbackActionId.Insert:
                JsonSerializer.Serialize(writer, "insert", options);
                break;
            case MessageFeedbackActionId.Look:
                JsonSerializer.Serialize(writer, "look", options);
                break;
            case MessageFeedbackActionId.ReportDislike:
                JsonSerializer.Serialize(writer, "reportDislike", options);
                break;
            case MessageFeedbackActionId.ReportOffensive:
                JsonSerializer.Serialize(writer, "reportOffensive", options);
                break;
            }
        }
    }
    public  class UserPrompt 
    {
        [JsonPropertyName("id")]
        public String Id { get; set; }

        [JsonPropertyName("arg")]
        public ActionArgDef Arg { get; set; }
    }
}
