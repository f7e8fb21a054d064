using System.Text.Json.Serialization;

namespace Elvera.WebUI.ConnectorHostShared;

/// <summary>
/// The document's scroll position, in the same "x"/"y" keys as WindowPoint.
/// </summary>
public readonly record struct ScrollOffset(
    [property: JsonPropertyName("x")] double X,
    [property: JsonPropertyName("y")] double Y);
