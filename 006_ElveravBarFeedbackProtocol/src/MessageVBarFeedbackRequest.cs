/*
 * Defines the request message. MessageJsonConverter matches its fixed action string to read JSON
 * into this type, and each property maps to one JSON name. Fields up to range carry no ignore
 * condition, and every later field uses WhenWritingDefault, so it is left out of the output while
 * null.
 */
using System.Text.Json.Serialization;

namespace Elvera.vBarFeedback.Protocol;

public class MessageVBarFeedbackRequest : Message, ClientMessage
{
    /// <summary>
    /// This property has only a getter, so it is written but never set on read; the converter has
    /// already chosen this class by this exact string.
    /// </summary>
    [JsonPropertyName("action")]
    public string Action_ => "vbar_feedback:vBarFeedbackRequest";

    /// <summary>
    /// Hides Message.Id with a settable property so the id from JSON can be stored when reading.
    /// </summary>
    [JsonPropertyName("id")]
    public new int Id { get; set; }

    [JsonPropertyName("actionType")]
    public string ActionType { get; set; }

    [JsonPropertyName("vBarId")]
    public string VBarId { get; set; }

    [JsonPropertyName("vBarType")]
    public string VBarType { get; set; }

    [JsonPropertyName("range")]
    public MessageVBarFeedbackRequestRange Range_ { get; set; }

    [JsonPropertyName("pname")]
    [JsonIgnore(Condition=JsonIgnoreCondition.WhenWritingDefault)]
    public string Pname { get; set; }

    [JsonPropertyName("textActionId")]
    [JsonIgnore(Condition=JsonIgnoreCondition.WhenWritingDefault)]
    public string TextActionId { get; set; }

    [JsonPropertyName("userPrompt")]
    [JsonIgnore(Condition=JsonIgnoreCondition.WhenWritingDefault)]
    public string UserPrompt { get; set; }

    /// <summary>
    /// Nullable so an unset result stays null and is skipped, while Loaded, the enum's zero value,
    /// is still written when set.
    /// </summary>
    [JsonPropertyName("result")]
    [JsonIgnore(Condition=JsonIgnoreCondition.WhenWritingDefault)]
    public RewriteLoadResultKind? Result { get; set; }

    [JsonPropertyName("loadingTime")]
    [JsonIgnore(Condition=JsonIgnoreCondition.WhenWritingDefault)]
    public string LoadingTime { get; set; }

    /// <summary>
    /// Nullable for the same reason: an explicit 0 is written, and an unset value is not.
    /// </summary>
    [JsonPropertyName("loadingTimeMs")]
    [JsonIgnore(Condition=JsonIgnoreCondition.WhenWritingDefault)]
    public int? LoadingTimeMs { get; set; }

    [JsonPropertyName("rewrite")]
    [JsonIgnore(Condition=JsonIgnoreCondition.WhenWritingDefault)]
    public string Rewrite { get; set; }

    [JsonPropertyName("failureReason")]
    [JsonIgnore(Condition=JsonIgnoreCondition.WhenWritingDefault)]
    public string FailureReason { get; set; }

    [JsonPropertyName("metadata")]
    [JsonIgnore(Condition=JsonIgnoreCondition.WhenWritingDefault)]
    public string Metadata { get; set; }

    [JsonPropertyName("textFieldElementSize")]
    [JsonIgnore(Condition=JsonIgnoreCondition.WhenWritingDefault)]
    public MessageVBarFeedbackRequestTextFieldElementSize TextFieldElementSize { get; set; }
}
