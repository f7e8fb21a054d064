/*
 * Immutable value pairing a document identifier with an integer revision and a URL string, each
 * written to JSON under the name set on its property. Equality compares all three values, and
 * Deconstruct returns them in constructor order.
 */
using System;
using System.Text.Json.Serialization;

namespace Elvera.WebUI.ConnectorHostOutbound
{
    public readonly record struct DocumentDidFocusRequest : IEquatable<DocumentDidFocusRequest>
    {
        public DocumentDidFocusRequest(string DocumentId, int Revision, string DocumentUrl)
        {
            this.DocumentId = DocumentId;
            this.Revision = Revision;
            this.DocumentUrl = DocumentUrl;
        }

        [JsonPropertyName("documentID")]
        public string DocumentId { get; init; }

        /// <summary>
        /// A plain int stored with no range check; a default instance holds 0 here and null in both
        /// strings.
        /// </summary>
        [JsonPropertyName("revision")]
        public int Revision { get; init; }

        [JsonPropertyName("documentURL")]
        public string DocumentUrl { get; init; }

        public void Deconstruct(out string DocumentId, out int Revision, out string DocumentUrl)
        {
            DocumentId = this.DocumentId;
            Revision = this.Revision;
            DocumentUrl = this.DocumentUrl;
        }
    }
}
