/*
 * Immutable value pairing a session ID and document ID with an AnyMessage payload for JSON.
 */
using System.Text.Json.Serialization;
using Elvera.WebUI.ConnectorHostShared;

namespace Elvera.WebUI.ConnectorHostInboundCAPI
{
    /// <summary>
    /// As a record struct, equality compares all three fields.
    /// </summary>
    public readonly record struct SendCAPIMessageRequest(
        [property: JsonPropertyName("sessionID")] string SessionId, 
        [property: JsonPropertyName("documentID")] string DocumentId, 
        [property: JsonPropertyName("message")] AnyMessage Message);
}
