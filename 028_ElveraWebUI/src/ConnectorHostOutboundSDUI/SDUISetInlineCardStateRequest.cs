/*
 * JSON request that turns inline card state on or off for the document named by documentID.
 */
using System.Text.Json.Serialization;

namespace Elvera.WebUI.ConnectorHostOutboundSDUI;

public readonly record struct SDUISetInlineCardStateRequest(
    [property: JsonPropertyName("documentID")] string DocumentId,
    [property: JsonPropertyName("enabled")] bool Enabled
);
