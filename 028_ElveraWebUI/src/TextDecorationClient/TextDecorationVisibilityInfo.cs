/*
 * Immutable JSON entry pairing an alert id with the visibility of its decoration.
 */
using System.Text.Json.Serialization;

namespace Elvera.WebUI.TextDecorationClient;

public readonly record struct TextDecorationVisibilityInfo(
    [property: JsonPropertyName("alertId")] string AlertId,
    [property: JsonPropertyName("visibility")] TextDecorationVisibility Visibility);
