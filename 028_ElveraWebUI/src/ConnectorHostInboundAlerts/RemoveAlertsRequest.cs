/*
 * Groups RemoveAlertInfo entries under one document id, read from the JSON keys documentId and
 * removeAlertsInfo.
 */
namespace Elvera.WebUI.ConnectorHostInboundAlerts;

using System.Text.Json.Serialization;

public readonly record struct RemoveAlertsRequest(
    [property: JsonPropertyName("documentId")]
    string DocumentId,
    [property: JsonPropertyName("removeAlertsInfo")]
    RemoveAlertInfo[] RemoveAlertsInfo);
