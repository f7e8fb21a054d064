/*
 * Request payload holding one document identifier, serialized under the JSON key documentID.
 */
namespace Elvera.WebUI.TextDecorationClient;

using System.Text.Json.Serialization;

public readonly record struct DropDocumentCacheRequest(
        [property: JsonPropertyName("documentID")]
        string DocumentId);
