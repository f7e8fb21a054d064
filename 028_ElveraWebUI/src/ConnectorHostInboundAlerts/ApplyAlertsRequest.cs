/*
 * Groups ApplyAlertInfo entries under one document id, read from the JSON keys documentId and
 * applyAlertsInfo.
 */
namespace Elvera.WebUI.ConnectorHostInboundAlerts;

using System.Text.Json.Serialization;

public readonly record struct ApplyAlertsRequest(
    [property: JsonPropertyName("documentId")]
    string DocumentId,
    [property: JsonPropertyName("applyAlertsInfo")]
    ApplyAlertInfo[] ApplyAlertsInfo);
