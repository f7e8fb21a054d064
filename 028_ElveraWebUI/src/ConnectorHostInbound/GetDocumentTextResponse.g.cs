#pragma warning disable CS1591

#pragma warning disable CS0108
#nullable enable

namespace Elvera.WebUI.ConnectorHostInbound
{
    /// <summary>
    /// Response containing the document text content
    /// </summary>
    public readonly partial record struct GetDocumentTextResponse
    {
        public GetDocumentTextResponse(string DocumentId, int Revision, global::Elvera.WebUI.ConnectorHostShared.DocumentText Document)
        {
            this.DocumentId = DocumentId;
            this.Revision = Revision;
            this.Document = Document;
        }

        [global::System.Text.Json.Serialization.JsonPropertyName("documentID")]
        public string DocumentId { get; init; }

        [global::System.Text.Json.Serialization.JsonPropertyName("revision")]
        public int Revision { get; init; }

        [global::System.Text.Json.Serialization.JsonPropertyName("document")]
        public global::Elvera.WebUI.ConnectorHostShared.DocumentText Document { get; init; }

        public void Deconstruct(out string DocumentId, out int Revision, out global::Elvera.WebUI.ConnectorHostShared.DocumentText Document)
        {
            DocumentId = this.DocumentId;
            Revision = this.Revision;
            Document = this.Document;
        }
    }
}
