/*
 * Carries one rewrite request of a given RewriteKind, which is what SendInvokeRewriteCommand
 * takes.
 */
using System.Collections.Generic;
using Elvera.TextActions.Protocol;
using JsonValue = Elvera.TextActions.Protocol.JsonValue;

namespace Elvera.Domain.TextChecking.Cheetah.Models {
    public class InvokeRewrite {
        /// <summary>
        /// Unlike InvokeCommand, it has no ActionId and takes Scope before Args, so positional
        /// calls must follow this order.
        /// </summary>
        public InvokeRewrite(string correlationId, RewriteKind kind, IDictionary<string, JsonValue> metadata,
            Scope scope, IDictionary<string, JsonValue> args, AdditionalContext additionalContextOptional) {
            CorrelationId = correlationId;
            Kind = kind;
            Metadata = metadata;
            Scope = scope;
            Args = args;
            AdditionalContextOptional = additionalContextOptional;
        }

        public string CorrelationId { get; }
        public RewriteKind Kind { get; }
        /// <summary>
        /// Both dictionaries are mutable and are held by reference.
        /// </summary>
        public IDictionary<string, JsonValue> Metadata { get; }
        public Scope Scope { get; }
        public IDictionary<string, JsonValue> Args { get; }
        public AdditionalContext AdditionalContextOptional { get; }
    }
}
