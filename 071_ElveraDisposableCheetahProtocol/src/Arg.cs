namespace Elvera.DisposableCheetah.Protocol;

using System.Text.Json.Serialization;

/// <summary>
/// Predefined action argument option.
/// </summary>
public class Arg
{
    /// <summary>
    /// Gets or sets the argument name.
    /// </summary>
    [JsonPropertyName("name")]
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the argument value.
    /// </summary>
    [JsonPropertyName("value")]
    public string Value { get; set; }
}
