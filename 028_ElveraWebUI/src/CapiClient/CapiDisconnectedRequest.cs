namespace Elvera.WebUI.CapiClient;

using System.Text.Json.Serialization;

/// <param name="SessionId">The session identifier of the client initiating the request.</param>
/// <param name="DocumentId">The document label of the client app making the request.</param>
public readonly record struct CapiDisconnectedRequest(
    [property: JsonPropertyName("sessionID")] string SessionId,
    [property: JsonPropertyName("documentID")] string DocumentId);
