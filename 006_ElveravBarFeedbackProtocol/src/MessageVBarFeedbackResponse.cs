/*
 * MessageJsonConverter chooses this response message when action equals its fixed string; none of
 * its fields carries an ignore condition, so a null errorMessage is not skipped by an attribute.
 */
using System.Text.Json.Serialization;

namespace Elvera.vBarFeedback.Protocol;

public class MessageVBarFeedbackResponse : Message, ServerMessage
{
    [JsonPropertyName("action")]
    public string Action_ => "vbar_feedback:vBarFeedbackResponse";

    [JsonPropertyName("id")]
    public new int Id { get; set; }

    [JsonPropertyName("errorMessage")]
    public string ErrorMessage { get; set; }

    [JsonPropertyName("result")]
    public ProcessFeedbackResultKind Result { get; set; }
}
