namespace Elvera.DisposableCheetah.Protocol;

using System.Text.Json.Serialization;

/// <summary>
/// Generation mode (discriminator).
/// </summary>
[JsonConverter(typeof(GenerationModeJsonConverter))]
public enum GenerationMode
{
    /// <summary>
    /// High-temperature generation mode.
    /// </summary>
    Ideation,

    /// <summary>
    /// Low-temperature generation mode.
    /// </summary>
    Rewrite,
}
