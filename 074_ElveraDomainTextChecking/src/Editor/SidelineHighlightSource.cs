/*
 * Marks a text range for highlighting as a sideline, always setting HighlightKind to Sideline.
 */
using System;
using Elvera.Common.Data;
using Elvera.Domain.Models.Suggestions;

namespace Elvera.Domain.TextChecking.Editor {
    public class SidelineHighlightSource : RangeSource {
        public SidelineHighlightSource(string id, Range range) {
            Id = id;
            HighlightKind = HighlightType.Sideline;
            Range = range;
        }
        public Range Range { get; }
    }
}
