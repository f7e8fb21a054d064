/*
 * Carries one document identifier, which System.Text.Json reads and writes under the key
 * "documentID".
 */
using System.Text.Json.Serialization;

namespace Elvera.WebUI.ConnectorClient;

public readonly record struct DocumentDidDestroyRequest(
    [property: JsonPropertyName("documentID")]
    string DocumentId);
