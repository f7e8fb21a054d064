/*
 * Immutable value with the same three members and JSON names as DocumentGeometryDidChangeRequest,
 * but as a separate type, so a value of one cannot be passed where the other is expected.
 */
using System;
using System.Text.Json.Serialization;

namespace Elvera.WebUI.ConnectorHostOutbound
{
    public readonly record struct DocumentGeometryWillChangeRequest : IEquatable<DocumentGeometryWillChangeRequest>
    {
        public DocumentGeometryWillChangeRequest(string DocumentId, int Revision, DocumentGeometryChangeReason[] Reasons)
        {
            this.DocumentId = DocumentId;
            this.Revision = Revision;
            this.Reasons = Reasons;
        }

        [JsonPropertyName("documentID")]
        public string DocumentId { get; init; }

        [JsonPropertyName("revision")]
        public int Revision { get; init; }

        [JsonPropertyName("reasons")]
        public DocumentGeometryChangeReason[] Reasons { get; init; }

        /// <summary>
        /// Hands out the array reference itself, so a caller who changes the deconstructed array
        /// also changes what this value holds and serializes.
        /// </summary>
        public void Deconstruct(out string DocumentId, out int Revision, out DocumentGeometryChangeReason[] Reasons)
        {
            DocumentId = this.DocumentId;
            Revision = this.Revision;
            Reasons = this.Reasons;
        }
    }
}
