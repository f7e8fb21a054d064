/*
 * Holds one rewrite result: the same fields as a command result plus the rewritten text and its
 * explanation. IsCached and Action are not set by the constructor, so they stay false and null
 * unless an object initializer supplies them.
 */
using System.Collections.Immutable;
using Elvera.TextActions.Protocol;
using JsonValue = Elvera.TextActions.Protocol.JsonValue;

namespace Elvera.Domain.TextChecking.Cheetah.Models {
    public class RewriteResult {
        /// <summary>
        /// Takes concrete ImmutableDictionary values but exposes them as IImmutableDictionary,
        /// storing every argument without checks.
        /// </summary>
        public RewriteResult(int id, ImmutableDictionary<string, JsonValue> metadata, ResultKind kind, string correlationId,
            ActionId actionId, ImmutableDictionary<string, JsonValue> extraProperties,
            BackendBlob backendBlobOptional, string rewrite, string explanation) {
            Id = id;
            Metadata = metadata;
            Kind = kind;
            CorrelationId = correlationId;
            ActionId = actionId;
            ExtraProperties = extraProperties;
            BackendBlobOptional = backendBlobOptional;
            Rewrite = rewrite;
            Explanation = explanation;
        }

        public int Id { get; }
        public IImmutableDictionary<string, JsonValue> Metadata { get; }
        public ResultKind Kind { get; }
        public string CorrelationId { get; }
        public ActionId ActionId { get; }
        public IImmutableDictionary<string, JsonValue> ExtraProperties { get; }
        public BackendBlob BackendBlobOptional { get; }
        /// <summary>
        /// Rewrite and Explanation are kept as passed, and nothing here checks them for null or
        /// empty.
        /// </summary>
        public string Rewrite { get; }
        public string Explanation { get; }

        /// <summary>
        /// True when the server answered from its cache rather than generating anew.
        /// </summary>
        public bool IsCached { get; init; }

        /// <summary>
        /// The name of the action that produced the rewrite.
        /// </summary>
        public string Action { get; init; }
        
    }
}
