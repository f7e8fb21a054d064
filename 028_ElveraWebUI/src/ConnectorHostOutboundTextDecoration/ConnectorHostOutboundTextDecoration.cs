/*
 * JSON request reporting visibility changes for a document's text decorations, where each change
 * pairs an alert identifier with its new visibility.
 */
using System.Text.Json.Serialization;

namespace Elvera.WebUI.ConnectorHostOutboundTextDecoration;

public readonly record struct TextDecorationVisibilityInfo(
    [property: JsonPropertyName("alertId")] string AlertId,
    [property: JsonPropertyName("visibility")] TextDecorationVisibility Visibility
);

/// <summary>
/// The attributes fix the wire names, so renaming these properties leaves the JSON unchanged.
/// </summary>
public readonly record struct TextDecorationVisibilityRequest(
    [property: JsonPropertyName("documentID")] string DocumentId,
    [property: JsonPropertyName("partial")] bool Partial,
    [property: JsonPropertyName("changes")] TextDecorationVisibilityInfo[] Changes
  );
