/*
 * Holds one error reported for a text action, with its correlation id, kind and details fixed at
 * construction.
 */
using System.Collections.Generic;
using Elvera.TextActions.Protocol;
using JsonValue = Elvera.TextActions.Protocol.JsonValue;

namespace Elvera.Domain.TextChecking.Cheetah.Models {
    public class TextActionError {
        public TextActionError(int id, string correlationId, IDictionary<string, JsonValue> metadata, ErrorKind errorType,
            string details, IDictionary<string, JsonValue> extraProperties) {
            Id = id;
            CorrelationId = correlationId;
            Metadata = metadata;
            ErrorType = errorType;
            Details = details;
            ExtraProperties = extraProperties;
        }

        public int Id { get; }
        public string CorrelationId { get; }
        /// <summary>
        /// Unlike the result types, metadata and extra properties use a mutable IDictionary held by
        /// reference, so changes made by the creator stay visible.
        /// </summary>
        public IDictionary<string, JsonValue> Metadata { get; }
        public ErrorKind ErrorType { get; }
        public string Details { get; }
        public IDictionary<string, JsonValue> ExtraProperties { get; }

    }
}
