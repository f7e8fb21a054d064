/*
 * Plain, immutable record structs, one per request, that System.Text.Json turns into JSON objects
 * through the JsonPropertyName attributes. Every request names a session and a document under the
 * keys "sessionID" and "documentID". Being record structs, two requests with equal field values
 * compare as equal.
 */
using System.Text.Json.Serialization;
using Elvera.WebUI.ConnectorHostShared;

namespace Elvera.WebUI.ConnectorHostOutboundCAPI;

/// <summary>
/// The JSON key comes from the attribute, not the property name, so renaming a property leaves the
/// wire format unchanged, but editing the attribute text changes it.
/// </summary>
public readonly record struct CAPIConnectedRequest(
    [property: JsonPropertyName("sessionID")] string SessionId,
    [property: JsonPropertyName("documentID")] string DocumentId);

public readonly record struct CAPIDisconnectedRequest(
    [property: JsonPropertyName("sessionID")] string SessionId,
    [property: JsonPropertyName("documentID")] string DocumentId);

/// <summary>
/// Message is nested under "message" in whatever JSON form AnyMessage serializes to.
/// </summary>
public readonly record struct CAPIMessageReceivedRequest(
    [property: JsonPropertyName("sessionID")] string SessionId,
    [property: JsonPropertyName("documentID")] string DocumentId,
    [property: JsonPropertyName("message")] AnyMessage Message);

public readonly record struct CAPIAlertRemovedRequest(
    [property: JsonPropertyName("sessionID")] string SessionId,
    [property: JsonPropertyName("documentID")] string DocumentId,
    [property: JsonPropertyName("alertID")] string AlertId,
    [property: JsonPropertyName("reason")] string Reason);

public readonly record struct CAPITextRevisionRequest(
    [property: JsonPropertyName("sessionID")] string SessionId,
    [property: JsonPropertyName("documentID")] string DocumentId,
    [property: JsonPropertyName("documentRevision")] int DocumentRevision,
    [property: JsonPropertyName("capiRevision")] int CapiRevision);
