/*
 * Immutable value that pairs session and document IDs with an AnyMessage, serialized under the
 * JSON keys sessionID, documentID and message.
 */
using System.Text.Json.Serialization;

namespace Elvera.WebUI.Capi;

public readonly record struct SendCapiMessageRequest(
    [property: JsonPropertyName("sessionID")]
    string SessionId,
    [property: JsonPropertyName("documentID")]
    string DocumentId,
    [property: JsonPropertyName("message")]
    AnyMessage Message);
