/*
 * Carries the parameters of one action invocation request passed to SendInvokeCommand.
 */
using System.Collections.Generic;
using Elvera.TextActions.Protocol;
using JsonValue = Elvera.TextActions.Protocol.JsonValue;

namespace Elvera.Domain.TextChecking.Cheetah.Models {
    public class InvokeCommand {
        /// <summary>
        /// Arguments are assigned without checks, and the order of assignment does not matter
        /// because no property depends on another.
        /// </summary>
        public InvokeCommand(ActionId actionId, string correlationId, IDictionary<string, JsonValue> metadata,
            IDictionary<string, JsonValue> args, AdditionalContext additionalContextOptional, Scope scope) {
            ActionId = actionId;
            CorrelationId = correlationId;
            Metadata = metadata;
            Scope = scope;
            Args = args;
            AdditionalContextOptional = additionalContextOptional;
        }

        public ActionId ActionId { get; }
        public string CorrelationId { get; }
        /// <summary>
        /// Metadata and Args are mutable dictionaries kept by reference, so later changes by the
        /// caller show through.
        /// </summary>
        public IDictionary<string, JsonValue> Metadata { get; }
        public Scope Scope { get; }
        public IDictionary<string, JsonValue> Args { get; }
        public AdditionalContext AdditionalContextOptional { get; }
    }
}
