/*
 * Holds integer start and end values, written as the request's range object.
 */
using System.Text.Json.Serialization;

namespace Elvera.vBarFeedback.Protocol;

public class MessageVBarFeedbackRequestRange
{
    [JsonPropertyName("start")]
    public int Start { get; set; }

    [JsonPropertyName("end")]
    public int End { get; set; }
}
