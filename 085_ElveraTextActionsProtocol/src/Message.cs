/*
 * Defines five protocol messages as subclasses of an abstract Message, chosen on read by the JSON
 * string field action, for example text_actions:invokeRewrite. MessageJsonConverter parses the
 * object once to find action, then deserializes the whole object as that subclass, whose nested
 * entrypoint, scope, kind and errorType objects go through their own family converters. The two
 * invoke messages implement ClientMessage and BaseCommandMessage; the two result messages
 * implement ServerMessage and BaseResultMessage, and the error message implements ServerMessage.
 * Each subclass redeclares id, correlationId and metadata with setters and returns its action as a
 * constant.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Collections.Generic;
namespace Elvera.TextActions.Protocol {
    #region Families
    [JsonConverter(typeof(MessageJsonConverter))]
    public abstract class Message : ProtocolMessage {
        // Each message lists ProtocolMessage again with its own settable Id, which this reads.
        [JsonPropertyName("id")]
        public int Id => ((ProtocolMessage)this).Id;
        /// <summary>
        /// CorrelationId and Metadata here are getter-only and never set by this class; because
        /// subclasses hide them with new rather than override them, reading them through a
        /// Message-typed reference gives these unset values, so read them from the concrete type.
        /// </summary>
        [JsonPropertyName("correlationId")]
        public string CorrelationId {get;}
        [JsonPropertyName("metadata")]
        public IDictionary<string, JsonValue> Metadata {get;}
    }

    public class MessageJsonConverter : JsonConverter<Message> {
        override public Message Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options) {
            // Reader copy left at the object's start; ParseValue then consumes the original so
            // that it ends where the converter contract requires.
            var source = reader;
            var doc = JsonDocument.ParseValue(ref reader);
            // A missing action throws KeyNotFoundException and an unlisted action throws
            // ArgumentException, which fails the whole read.
            var fld = doc.RootElement.GetProperty("action");
            var tag = fld.GetString();
            switch(tag) {
                // Example: {"action":"text_actions:commandResult","kind":"final",...} becomes a
                // MessageCommandResult.
                case "text_actions:invokeCommand": return JsonSerializer.Deserialize<MessageInvokeCommand>(ref source, options);
                case "text_actions:commandResult": return JsonSerializer.Deserialize<MessageCommandResult>(ref source, options);
                case "text_actions:invokeRewrite": return JsonSerializer.Deserialize<MessageInvokeRewrite>(ref source, options);
                case "text_actions:rewriteResult": return JsonSerializer.Deserialize<MessageRewriteResult>(ref source, options);
                case "text_actions:error": return JsonSerializer.Deserialize<MessageError>(ref source, options);
                default: throw new System.ArgumentException($"Bad Action_ value: {tag}");
            }
        }

        override public void Write(Utf8JsonWriter writer, Message value, JsonSerializerOptions options) {
            // Serializing by runtime type writes the members of the concrete subclass rather than
            // those of the abstract base.
            JsonSerializer.Serialize(writer, value, value.GetType(), options);
        }
    }
    public class MessageCommandResult : Message, BaseResultMessage, ServerMessage {
        [JsonPropertyName("action")]
        public string Action_ {get { return "text_actions:commandResult";}}
        [JsonPropertyName("id")]
        public new int Id {get;set;}
        [JsonPropertyName("correlationId")]
        public new string CorrelationId {get;set;}
        [JsonPropertyName("metadata")]
        public new IDictionary<string, JsonValue> Metadata {get;set;}
        /// <summary>
        /// Here kind is a ResultKind, whose converter below uses the strings final and partial,
        /// while MessageInvokeRewrite uses kind for a RewriteKind object tagged by its own inner
        /// kind field.
        /// </summary>
        [JsonPropertyName("kind")]
        public ResultKind Kind {get;set;}
        [JsonPropertyName("actionId")]
        public ActionId ActionId {get;set;}
        [JsonPropertyName("extraProperties")]
        public IDictionary<string, JsonValue> ExtraProperties {get;set;}
        /// <summary>
        /// Optional and omitted when null; the other result fields are written even when null.
        /// </summary>
        [JsonPropertyName("backendBlob"), JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public BackendBlob BackendBlobOptional {get;set;}
    }

    public class MessageError : Message, ServerMessage {
        [JsonPropertyName("action")]
        public string Action_ {get { return "text_actions:error";}}
        [JsonPropertyName("id")]
        public new int Id {get;set;}
        [JsonPropertyName("correlationId")]
        public new string CorrelationId {get;set;}
        [JsonPropertyName("metadata")]
        public new IDictionary<string, JsonValue> Metadata {get;set;}
        /// <summary>
        /// errorType is an object decoded by ErrorKindJsonConverter from its inner kind field.
        /// </summary>
        [JsonPropertyName("errorType")]
        public ErrorKind ErrorType {get;set;}
        [JsonPropertyName("title")]
        public string Title {get;set;}
        [JsonPropertyName("details")]
        public string Details {get;set;}
        [JsonPropertyName("extraProperties")]
        public IDictionary<string, JsonValue> ExtraProperties {get;set;}
        [JsonPropertyName("usageLimits"), JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public UsageLimits UsageLimitsOptional {get;set;}
    }

    public class MessageInvokeCommand : Message, BaseCommandMessage, ClientMessage {
        [JsonPropertyName("action")]
        public string Action_ {get { return "text_actions:invokeCommand";}}
        [JsonPropertyName("id")]
        public new int Id {get;set;}
        [JsonPropertyName("correlationId")]
        public new string CorrelationId {get;set;}
        [JsonPropertyName("metadata")]
        public new IDictionary<string, JsonValue> Metadata {get;set;}
        /// <summary>
        /// entrypoint is decoded by EntrypointJsonConverter from its family field, and scope by
        /// ScopeJsonConverter.
        /// </summary>
        [JsonPropertyName("entrypoint")]
        public Entrypoint Entrypoint {get;set;}
        [JsonPropertyName("scope")]
        public Scope Scope {get;set;}
        [JsonPropertyName("args")]
        public IDictionary<string, JsonValue> Args {get;set;}
        [JsonPropertyName("additionalContext"), JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public AdditionalContext AdditionalContextOptional {get;set;}
        [JsonPropertyName("conversation"), JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public Conversation ConversationOptional {get;set;}
        /// <summary>
        /// The invoke-command message names its action by ActionId, where the rewrite message
        /// carries a RewriteKind instead.
        /// </summary>
        [JsonPropertyName("actionId")]
        public ActionId ActionId {get;set;}
    }

    public class MessageInvokeRewrite : Message, BaseCommandMessage, ClientMessage {
        [JsonPropertyName("action")]
        public string Action_ {get { return "text_actions:invokeRewrite";}}
        [JsonPropertyName("id")]
        public new int Id {get;set;}
        [JsonPropertyName("correlationId")]
        public new string CorrelationId {get;set;}
        [JsonPropertyName("metadata")]
        public new IDictionary<string, JsonValue> Metadata {get;set;}
        [JsonPropertyName("entrypoint")]
        public Entrypoint Entrypoint {get;set;}
        [JsonPropertyName("scope")]
        public Scope Scope {get;set;}
        [JsonPropertyName("args")]
        public IDictionary<string, JsonValue> Args {get;set;}
        [JsonPropertyName("additionalContext"), JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public AdditionalContext AdditionalContextOptional {get;set;}
        [JsonPropertyName("conversation"), JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public Conversation ConversationOptional {get;set;}
        /// <summary>
        /// A RewriteKind object; its other variant carries the ActionId that this message lacks at
        /// the top level.
        /// </summary>
        [JsonPropertyName("kind")]
        public RewriteKind Kind {get;set;}
    }

    public class MessageRewriteResult : Message, BaseResultMessage, ServerMessage {
        [JsonPropertyName("action")]
        public string Action_ {get { return "text_actions:rewriteResult";}}
        [JsonPropertyName("id")]
        public new int Id {get;set;}
        [JsonPropertyName("correlationId")]
        public new string CorrelationId {get;set;}
        [JsonPropertyName("metadata")]
        public new IDictionary<string, JsonValue> Metadata {get;set;}
        [JsonPropertyName("kind")]
        public ResultKind Kind {get;set;}
        [JsonPropertyName("actionId")]
        public ActionId ActionId {get;set;}
        [JsonPropertyName("extraProperties")]
        public IDictionary<string, JsonValue> ExtraProperties {get;set;}
        [JsonPropertyName("backendBlob"), JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public BackendBlob BackendBlobOptional {get;set;}
        /// <summary>
        /// Adds rewrite and explanation strings and an optional callToAction to the fields
        /// MessageCommandResult has.
        /// </summary>
        [JsonPropertyName("rewrite")]
        public string Rewrite {get;set;}
        [JsonPropertyName("explanation")]
        public string Explanation {get;set;}
        [JsonPropertyName("callToAction"), JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public CallToAction CallToActionOptional {get;set;}
    }
    #endregion

    #region ResultKind
    public class ResultKindJsonConverter : JsonConverter<ResultKind> {
        override public ResultKind Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options) {
            // Reads a JSON string; only final and partial are accepted, and anything else throws
            // ArgumentException.
            var tag = JsonSerializer.Deserialize<string>(ref reader, options);
            switch(tag) {
                case "final": return ResultKind.Final;
                case "partial": return ResultKind.Partial;
                default: throw new System.ArgumentException($"Bad ResultKind value: {tag}");
            }
        }

        override public void Write(Utf8JsonWriter writer, ResultKind value, JsonSerializerOptions options) {
            switch(value) {
                case ResultKind.Final: JsonSerializer.Serialize(writer, "final", options); break;
                case ResultKind.Partial: JsonSerializer.Serialize(writer, "partial", options); break;
            }
        }
    }
    #endregion
}
