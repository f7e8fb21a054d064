#pragma warning disable CS1591

#pragma warning disable CS0108
#nullable enable

namespace Elvera.WebUI.ConnectorHostInboundAlerts
{
    public readonly partial record struct AlertVisibilityInfo
    {
        public AlertVisibilityInfo(string AlertId, global::Elvera.WebUI.ConnectorHostInboundAlerts.AlertVisibility Visibility)
        {
            this.AlertId = AlertId;
            this.Visibility = Visibility;
        }

        [global::System.Text.Json.Serialization.JsonPropertyName("alertId")]
        public string AlertId { get; init; }

        [global::System.Text.Json.Serialization.JsonPropertyName("visibility")]
        public global::Elvera.WebUI.ConnectorHostInboundAlerts.AlertVisibility Visibility { get; init; }

        public void Deconstruct(out string AlertId, out global::Elvera.WebUI.ConnectorHostInboundAlerts.AlertVisibility Visibility)
        {
            AlertId = this.AlertId;
            Visibility = this.Visibility;
        }
    }
}
