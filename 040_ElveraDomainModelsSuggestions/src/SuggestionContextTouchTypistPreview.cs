/*
 * Pairs a touch-typist preview with the text revision it applies to, so it can be passed wherever
 * a suggestion context is expected. Both values are set once, in the constructor.
 */
using Elvera.Common.Data;
using Elvera.Domain.Models.Suggestions.TouchTypist;

namespace Elvera.Domain.Models.Suggestions {
    public sealed class SuggestionContextTouchTypistPreview : SuggestionContext {
        public SuggestionContextTouchTypistPreview(TouchTypistPreview context, TextRevision textRevision) {
            Context = context;
            TextRevision = textRevision;
        }

        public TouchTypistPreview Context { get; }

        public override TextRevision TextRevision { get; }
    }
}
