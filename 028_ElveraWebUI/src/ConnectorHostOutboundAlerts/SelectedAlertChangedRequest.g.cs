using System.Text.Json.Serialization;
namespace Elvera.WebUI.ConnectorHostOutboundAlerts;

/// <param name="DocumentId">The document identifier.</param>
/// <param name="AlertId">The currently selected alert ID.</param>
public readonly record struct SelectedAlertChangedRequest(
    [property: JsonPropertyName("documentID")] string DocumentId,
    [property: JsonPropertyName("alertId")] string AlertId);
