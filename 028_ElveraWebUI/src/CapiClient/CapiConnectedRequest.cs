namespace Elvera.WebUI.CapiClient;

using System.Text.Json.Serialization;

/// <param name="SessionId">The session identifier of the client initiating the request. Optional but must be set
/// together with <see cref="DocumentId"/> if passed.</param>
/// <param name="DocumentId">The document label of the client app making the request. Optional but must be set together
/// with <see cref="SessionId"/> if passed.</param>
public readonly record struct CapiConnectedRequest(
    [property: JsonPropertyName("sessionID")] string SessionId,
    [property: JsonPropertyName("documentID")] string DocumentId);
