#pragma warning disable CS1591

#pragma warning disable CS0108
#nullable enable

namespace Elvera.WebUI.ConnectorHostInboundAlerts
{
    public readonly partial record struct ScrollAlertIntoViewRequest
    {
        public ScrollAlertIntoViewRequest(string DocumentId, string AlertId)
        {
            this.DocumentId = DocumentId;
            this.AlertId = AlertId;
        }

        [global::System.Text.Json.Serialization.JsonPropertyName("documentId")]
        public string DocumentId { get; init; }

        [global::System.Text.Json.Serialization.JsonPropertyName("alertId")]
        public string AlertId { get; init; }

        public void Deconstruct(out string DocumentId, out string AlertId)
        {
            DocumentId = this.DocumentId;
            AlertId = this.AlertId;
        }
    }
}
