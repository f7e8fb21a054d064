#pragma warning disable CS1591

#pragma warning disable CS0108
#nullable enable

namespace Elvera.WebUI.ConnectorHostInboundAlerts
{
    public readonly partial record struct SetAlertsVisibilityRequest
    {
        public SetAlertsVisibilityRequest(string DocumentId, global::Elvera.WebUI.ConnectorHostInboundAlerts.AlertVisibilityInfo[] AlertsVisibilityInfo)
        {
            this.DocumentId = DocumentId;
            this.AlertsVisibilityInfo = AlertsVisibilityInfo;
        }

        [global::System.Text.Json.Serialization.JsonPropertyName("documentId")]
        public string DocumentId { get; init; }

        [global::System.Text.Json.Serialization.JsonPropertyName("alertsVisibilityInfo")]
        public global::Elvera.WebUI.ConnectorHostInboundAlerts.AlertVisibilityInfo[] AlertsVisibilityInfo { get; init; }

        public void Deconstruct(out string DocumentId, out global::Elvera.WebUI.ConnectorHostInboundAlerts.AlertVisibilityInfo[] AlertsVisibilityInfo)
        {
            DocumentId = this.DocumentId;
            AlertsVisibilityInfo = this.AlertsVisibilityInfo;
        }
    }
}
