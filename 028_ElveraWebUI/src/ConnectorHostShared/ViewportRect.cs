using System.Text.Json.Serialization;

namespace Elvera.WebUI.ConnectorHostShared;

/// <summary>
/// A rectangle relative to the document viewport. Same "x"/"y" keys as WindowPoint.
/// </summary>
public readonly record struct ViewportRect(
    [property: JsonPropertyName("x")] double X,
    [property: JsonPropertyName("y")] double Y,
    [property: JsonPropertyName("width")] double Width,
    [property: JsonPropertyName("height")] double Height);
