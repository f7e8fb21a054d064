using System.Text.Json.Serialization;

namespace Elvera.WebUI.ConnectorHostShared;

/// <summary>
/// A rectangle relative to the document viewport, as returned for text range bounding boxes. Same "x"/"y" keys as WindowPoint.
/// </summary>
public readonly record struct DocumentViewportRect(
    [property: JsonPropertyName("x")] double X,
    [property: JsonPropertyName("y")] double Y,
    [property: JsonPropertyName("width")] double Width,
    [property: JsonPropertyName("height")] double Height);
