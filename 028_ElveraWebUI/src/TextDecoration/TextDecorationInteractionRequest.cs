/*
 * Immutable JSON message reporting an interaction with one alert's text decoration, with window
 * coordinates.
 */
using System.Text.Json.Serialization;

using Elvera.WebUI.Connector;

namespace Elvera.WebUI.TextDecoration;

/// <summary>
/// JSON keys come from the attributes, so documentID keeps its uppercase ID.
/// </summary>
public readonly record struct TextDecorationInteractionRequest(
    [property: JsonPropertyName("documentID")]
    string DocumentId,
    [property: JsonPropertyName("interactionType")]
    TextDecorationInteractionType InteractionType,
    [property: JsonPropertyName("alertId")]
    string AlertId,
    [property: JsonPropertyName("position")]
    WindowPoint Position,
    [property: JsonPropertyName("rect")]
    WindowRect Rect,
    [property: JsonPropertyName("decorationRects")]
    WindowRect[] DecorationRects);
