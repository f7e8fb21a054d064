/*
 * Pairs a touch-typist revert with the text revision it applies to, so it can be passed wherever a
 * suggestion context is expected. Both values are set once, in the constructor.
 */
using Elvera.Common.Data;
using Elvera.Domain.Models.Suggestions.TouchTypist;

namespace Elvera.Domain.Models.Suggestions {
    public sealed class SuggestionContextTouchTypistRevert : SuggestionContext {
        public SuggestionContextTouchTypistRevert(TouchTypistRevert context, TextRevision textRevision) {
            Context = context;
            TextRevision = textRevision;
        }

        public TouchTypistRevert Context { get; }

        public override TextRevision TextRevision { get; }
    }
}
