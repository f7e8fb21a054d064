/*
 * Immutable value carrying one document identifier, serialized by System.Text.Json under the name
 * documentID; two instances are equal when their identifiers match.
 */
using System;
using System.Text.Json.Serialization;

namespace Elvera.WebUI.ConnectorHostOutbound
{
    public readonly record struct DocumentDidDestroyRequest : IEquatable<DocumentDidDestroyRequest>
    {
        public DocumentDidDestroyRequest(string DocumentId)
        {
            this.DocumentId = DocumentId;
        }

        /// <summary>
        /// The wire name keeps an upper-case ID, unlike the property name.
        /// </summary>
        [JsonPropertyName("documentID")]
        public string DocumentId { get; init; }

        public void Deconstruct(out string DocumentId)
        {
            DocumentId = this.DocumentId;
        }
    }
}
