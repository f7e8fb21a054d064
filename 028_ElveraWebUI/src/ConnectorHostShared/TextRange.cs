using System.Text.Json.Serialization;

namespace Elvera.WebUI.ConnectorHostShared;

/// <summary>
/// A range of document text addressed with UTF-16 offsets; End is exclusive.
/// </summary>
public readonly record struct TextRange(
    [property: JsonPropertyName("start")] int Start,
    [property: JsonPropertyName("end")] int End);
