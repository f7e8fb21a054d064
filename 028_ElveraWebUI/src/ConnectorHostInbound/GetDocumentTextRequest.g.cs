#pragma warning disable CS1591

#pragma warning disable CS0108
#nullable enable

namespace Elvera.WebUI.ConnectorHostInbound
{
    public readonly partial record struct GetDocumentTextRequest
    {
        public GetDocumentTextRequest(string DocumentId)
        {
            this.DocumentId = DocumentId;
        }

        [global::System.Text.Json.Serialization.JsonPropertyName("documentID")]
        public string DocumentId { get; init; }

        public void Deconstruct(out string DocumentId)
        {
            DocumentId = this.DocumentId;
        }
    }
}
