/*
 * Immutable JSON request carrying a document's decoration visibility changes as an array of
 * per-alert entries.
 */
using System.Text.Json.Serialization;

namespace Elvera.WebUI.TextDecorationClient;

public readonly record struct TextDecorationVisibilityRequest(
    [property: JsonPropertyName("documentID")] string DocumentId,
    [property: JsonPropertyName("partial")] bool Partial,
    [property: JsonPropertyName("changes")] TextDecorationVisibilityInfo[] Changes);
