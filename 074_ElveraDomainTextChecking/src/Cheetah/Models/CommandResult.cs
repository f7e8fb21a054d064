/*
 * Holds one command result as a read-only object whose values are fixed at construction.
 */
using System.Collections.Immutable;
using Elvera.TextActions.Protocol;
using JsonValue = Elvera.TextActions.Protocol.JsonValue;

namespace Elvera.Domain.TextChecking.Cheetah.Models {
    public class CommandResult {
        /// <summary>
        /// Stores each argument as given, with no null or range checks, so a null dictionary or
        /// blob passes through unchanged to readers.
        /// </summary>
        public CommandResult(int id, IImmutableDictionary<string, JsonValue> metadata, ResultKind kind,
            string correlationId, ActionId actionId, IImmutableDictionary<string, JsonValue> extraProperties,
            BackendBlob backendBlobOptional) {
            Id = id;
            Metadata = metadata;
            Kind = kind;
            CorrelationId = correlationId;
            ActionId = actionId;
            ExtraProperties = extraProperties;
            BackendBlobOptional = backendBlobOptional;
        }

        public int Id { get; }
        /// <summary>
        /// Immutable dictionary interfaces keep callers from altering the metadata through this
        /// object.
        /// </summary>
        public IImmutableDictionary<string,JsonValue> Metadata { get; }
        public ResultKind Kind { get; }
        public string CorrelationId { get; }
        public ActionId ActionId { get; }
        public IImmutableDictionary<string, JsonValue> ExtraProperties { get; }
        public BackendBlob BackendBlobOptional { get; }
        
    }
}
