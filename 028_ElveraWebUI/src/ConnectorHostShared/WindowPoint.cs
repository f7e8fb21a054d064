using System.Text.Json.Serialization;

namespace Elvera.WebUI.ConnectorHostShared;

public readonly record struct WindowPoint(
    [property: JsonPropertyName("x")] double X,
    [property: JsonPropertyName("y")] double Y);
