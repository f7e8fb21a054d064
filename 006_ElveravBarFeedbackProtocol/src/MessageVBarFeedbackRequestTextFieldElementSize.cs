/*
 * Holds integer width and height, written under the request's textFieldElementSize property when
 * set.
 */
using System.Text.Json.Serialization;

namespace Elvera.vBarFeedback.Protocol;

public class MessageVBarFeedbackRequestTextFieldElementSize
{
    [JsonPropertyName("width")]
    public int Width { get; set; }

    [JsonPropertyName("height")]
    public int Height { get; set; }
}
