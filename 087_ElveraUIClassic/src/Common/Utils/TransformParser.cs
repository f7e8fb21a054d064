using System.Collections.Generic;
using System.Linq;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.Models.Transforms;

namespace Elvera.UI.Classic.Common.Utils {
    /// <summary>
    /// Splits a suggestion's operations into the two sides a card shows.
    /// </summary>
    public static class TransformParser {
        /// <summary>
        /// The left part is the original text (retained and deleted); the right part is the change
        /// (deleted and inserted). A suggestion that only retains text has an empty right part.
        /// </summary>
        public static (List<QuillOperation> leftPart, List<QuillOperation> rightPart) ParseSuggestion(Suggestion suggestion) {
            var operations = suggestion.Operations ?? new QuillOperation[0];
            return (operations.Where(operation => operation.Type != QuillOperationType.Insert).ToList(),
                    operations.Where(operation => operation.Type != QuillOperationType.Retain).ToList());
        }
    }
}
