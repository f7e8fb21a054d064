/*
 * An immutable preview of replacing the span Begin..End with Replacement, together with its delta,
 * an optional highlight and an optional revert.
 */
using Elvera.Common.Data;
using Elvera.Domain.Models.Transforms;
using LanguageExt;

namespace Elvera.Domain.Models.Suggestions.TouchTypist {
    // The type, not the namespace Elvera.Domain.QuillDelta that this namespace would find first.
    using QuillDelta = Elvera.Domain.Models.Transforms.QuillDelta;

    public readonly record struct TouchTypistPreview(
        int Id, 
        int Begin, 
        int End, 
        string Replacement,
        QuillDelta PreviewDelta,
        Option<TouchTypistHighlight> Highlight,
        Option<TouchTypistRevert> Revert
    ) {
        public Range ToRange() => new Range(Begin, End);

        /// <summary>
        /// Moves Begin, End and any Highlight by offset, so offset 3 turns 5..9 into 8..12. Revert
        /// is copied unchanged.
        /// </summary>
        public TouchTypistPreview ShiftBy(int offset) => 
            this with {
                Begin = Begin + offset, 
                End = End + offset,
                Highlight = Highlight.Map(h => h.Offset(offset)),
            };
    }
}
