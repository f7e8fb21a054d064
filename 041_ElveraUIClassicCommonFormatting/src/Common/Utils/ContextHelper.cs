using System;
using System.Linq;
using Elvera.Common.Data;

namespace Elvera.UI.Common.Utils {
    /// <summary>
    /// Text around a suggestion, as its preview shows it.
    /// </summary>
    public static class ContextHelper {
        private static readonly char[] _sentenceEnds = { '.', '!', '?' };

        /// <summary>
        /// True for non-empty text made only of white space and punctuation, e.g. ", " or ".".
        /// </summary>
        public static bool IsWhiteSpaceOrPunctuationTransform(string text) =>
            !string.IsNullOrEmpty(text) && text.All(c => char.IsWhiteSpace(c) || char.IsPunctuation(c));

        /// <summary>
        /// True when the inserted text ends a sentence, e.g. "." or " now." but not ". Then".
        /// </summary>
        public static bool IsEndSentenceInsertionTransform(string insertionText) {
            var trimmed = insertionText?.TrimEnd();
            return !string.IsNullOrEmpty(trimmed) && _sentenceEnds.Contains(trimmed[trimmed.Length - 1]);
        }

        /// <summary>
        /// Up to the given number of words right before the range, cut to the last maxLength
        /// characters; the text between them and the range is kept.
        /// </summary>
        public static string GetContextBefore(string text, Range range, int words, int maxLength) {
            if (string.IsNullOrEmpty(text) || words <= 0) {
                return string.Empty;
            }

            var end = Math.Max(0, Math.Min(range.Start, text.Length));
            var start = end;
            for (var found = 0; found < words && start > 0; found++) {
                while (start > 0 && char.IsWhiteSpace(text[start - 1])) start--;
                while (start > 0 && !char.IsWhiteSpace(text[start - 1])) start--;
            }

            start = Math.Max(start, end - maxLength);
            return text.Substring(start, end - start);
        }

        /// <summary>
        /// Up to the given number of words right after the range, cut to the first maxLength
        /// characters.
        /// </summary>
        public static string GetContextAfter(string text, Range range, int words, int maxLength) {
            if (string.IsNullOrEmpty(text) || words <= 0) {
                return string.Empty;
            }

            var start = Math.Max(0, Math.Min(range.End, text.Length));
            var end = start;
            for (var found = 0; found < words && end < text.Length; found++) {
                while (end < text.Length && char.IsWhiteSpace(text[end])) end++;
                while (end < text.Length && !char.IsWhiteSpace(text[end])) end++;
            }

            end = Math.Min(end, start + maxLength);
            return text.Substring(start, end - start);
        }

        /// <summary>
        /// The sentence of the text that holds the highlighted text, trimmed; the highlighted text
        /// itself when the text does not hold it.
        /// </summary>
        public static string GetKeyPointContext(string text, string highlightText) {
            var index = string.IsNullOrEmpty(text) || string.IsNullOrEmpty(highlightText) ? -1 : text.IndexOf(highlightText, StringComparison.Ordinal);
            if (index < 0) {
                return highlightText ?? string.Empty;
            }

            var start = text.LastIndexOfAny(_sentenceEnds, Math.Max(0, index - 1)) + 1;
            var end = text.IndexOfAny(_sentenceEnds, index + highlightText.Length);
            end = end < 0 ? text.Length : end + 1;
            return text.Substring(start, end - start).Trim();
        }
    }
}
