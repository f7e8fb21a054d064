/*
 * Pairs an alert id with a RemovalReason, read from the JSON keys alertId and removalReason.
 */
namespace Elvera.WebUI.ConnectorHostInboundAlerts;

using System.Text.Json.Serialization;

public readonly record struct RemoveAlertInfo(
    [property: JsonPropertyName("alertId")]
    string AlertId, 
    [property: JsonPropertyName("removalReason")]
    RemovalReason RemovalReason);
