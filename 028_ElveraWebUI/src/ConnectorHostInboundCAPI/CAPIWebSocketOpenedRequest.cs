/*
 * Immutable value holding one document ID, serialized in JSON as "documentID".
 */
using System.Text.Json.Serialization;

namespace Elvera.WebUI.ConnectorHostInboundCAPI
{
    public readonly record struct CAPIWebSocketOpenedRequest([property: JsonPropertyName("documentID")] string DocumentId);
}
