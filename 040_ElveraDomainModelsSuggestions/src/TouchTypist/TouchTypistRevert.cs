/*
 * A revertible edit made of a highlighted span and its Text. ShiftBy moves the span, and Format
 * builds a display label by comparing Text with whatever currently sits in that span.
 */
using Elvera.Common.Data;
using Elvera.Common.Logging;
using System;
using Range = Elvera.Common.Data.Range;

namespace Elvera.Domain.Models.Suggestions.TouchTypist {
    public readonly record struct TouchTypistRevert(
        TouchTypistRevertId Id,
        int HighlightBegin,
        int HighlightEnd,
        string Text
    ) {
        private static readonly ILogger _logger = LoggingManager.GetLogger<TouchTypistRevert>();

        public Range ToRange() => new Range(HighlightBegin, HighlightEnd);

        public TouchTypistRevert ShiftBy(int offset) => 
            this with { HighlightBegin = HighlightBegin + offset, HighlightEnd = HighlightEnd + offset };

        public string Format(string currentText) {
            string originalText;
            try {
                // Substring throws when the span falls outside currentText or End is before Begin.
                // A null currentText also throws. In each case the error is logged and the span
                // text is treated as empty.
                originalText = currentText.Substring(HighlightBegin, HighlightEnd - HighlightBegin);
            } catch (Exception) {
                originalText = string.Empty;
                _logger.DebugTagged(
                    new LoggerTag[] {LoggerTag.TouchTypist},
                    "Failed to get text from currentText",
                    new System.Collections.Generic.Dictionary<string, string>()
                );
            }

            // If both strings are non-empty, the label is Text. If the span text is empty, it is
            // Removed "Text". Otherwise it is Added "span text", so Text "" with span "cat" gives
            // Added "cat".
            return !string.IsNullOrEmpty(Text) && !string.IsNullOrEmpty(originalText) 
                ? Text ?? "" 
                : (string.IsNullOrEmpty(originalText) ? $"Removed \"{Text}\"" : $"Added \"{originalText}\"");
        }
    }
}
