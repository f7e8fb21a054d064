namespace Elvera.DisposableCheetah.Protocol;

using System.Text.Json.Serialization;

/// <summary>
/// A range of text.
/// </summary>
public class TextRange
{
    /// <summary>
    /// Gets or sets zero-base start index.
    /// </summary>
    [JsonPropertyName("start")]
    public int Start { get; set; }

    /// <summary>
    /// Gets or sets the end index.
    /// </summary>
    [JsonPropertyName("end")]
    public int End { get; set; }
}
