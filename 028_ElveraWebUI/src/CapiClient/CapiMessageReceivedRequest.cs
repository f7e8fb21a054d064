/*
 * Mirrors the three fields and JSON keys of SendCapiMessageRequest; the Capi using supplies
 * AnyMessage.
 */
using System.Text.Json.Serialization;

using Elvera.WebUI.Capi;

namespace Elvera.WebUI.CapiClient;

/// <summary>
/// As a record struct, equality compares all three fields by value.
/// </summary>
public readonly record struct CapiMessageReceivedRequest(
    [property: JsonPropertyName("sessionID")]
    string SessionId,
    [property: JsonPropertyName("documentID")]
    string DocumentId,
    [property: JsonPropertyName("message")]
    AnyMessage Message);
