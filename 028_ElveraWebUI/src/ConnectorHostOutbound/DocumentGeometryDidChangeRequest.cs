/*
 * Immutable value holding a document identifier, an integer revision and an array of change
 * reasons, serialized with the JSON names on its properties. The constructor and Deconstruct share
 * one parameter order.
 */
using System;
using System.Text.Json.Serialization;

namespace Elvera.WebUI.ConnectorHostOutbound
{
    public readonly record struct DocumentGeometryDidChangeRequest : IEquatable<DocumentGeometryDidChangeRequest>
    {
        public DocumentGeometryDidChangeRequest(string DocumentId, int Revision, DocumentGeometryChangeReason[] Reasons)
        {
            this.DocumentId = DocumentId;
            this.Revision = Revision;
            this.Reasons = Reasons;
        }

        [JsonPropertyName("documentID")]
        public string DocumentId { get; init; }

        [JsonPropertyName("revision")]
        public int Revision { get; init; }

        /// <summary>
        /// The array is stored as passed, so later writes to it show through this readonly struct,
        /// and the synthesized equality compares it by reference, not element by element.
        /// </summary>
        [JsonPropertyName("reasons")]
        public DocumentGeometryChangeReason[] Reasons { get; init; }

        public void Deconstruct(out string DocumentId, out int Revision, out DocumentGeometryChangeReason[] Reasons)
        {
            DocumentId = this.DocumentId;
            Revision = this.Revision;
            Reasons = this.Reasons;
        }
    }
}
