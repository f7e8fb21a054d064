/*
 * Builds the text a screen reader announces for the part of a WPF Inline that falls inside a given
 * range of a flow document. An Insertion becomes INSERT "…" and a Deletion DELETE "…", with
 * punctuation replaced by names through AccessibilityStringExtensions, while whitespace-only
 * changes are named without the quoted form. When a deletion followed by an insertion reads almost
 * the same, both halves are also spelled out character by character so the listener can tell them
 * apart. Any other inline yields its plain text.
 */
using System.Windows.Documents;
using Elvera.Domain.QuillDelta;
using Elvera.UI.Classic.Common.Formatting;
using Elvera.UI.Classic.TextEditor.Interfaces;

namespace Elvera.UI.Classic.TouchTypist
{
    public class AccessibilityTextGenerator : IAccessibilityTextGenerator
    {
        /// <summary>
        /// Returns the accessible text for the intersection of inline with the range from
        /// startPointer to endPointer, or an empty string when they don't overlap.
        /// </summary>
        public string GenerateAccessibilityText(TextPointer startPointer, TextPointer endPointer, Inline inline)
        {
            var inlineStart = inline.ContentStart;
            var inlineEnd = inline.ContentEnd;

            // Skip if not overlapping
            if (inlineEnd.CompareTo(startPointer) <= 0 || inlineStart.CompareTo(endPointer) >= 0)
            {
                return string.Empty;
            }

            // Clamps the inline's bounds to the requested range, so a range that begins mid-inline
            // reads only the part from startPointer on.
            var actualStart = inlineStart.CompareTo(startPointer) < 0 ? startPointer : inlineStart;
            var actualEnd = inlineEnd.CompareTo(endPointer) > 0 ? endPointer : inlineEnd;

            switch (inline)
            {
                case Insertion insertion:
                {
                    // Both halves of a deletion-insertion pair run this check on the same (old,
                    // new) pair, so the deleted and the inserted word are spelled alike.
                    // Similarity is judged on the whole inlines, not on the clamped part.
                    var isSimilar = inline.PreviousInline is Deletion prevDeletion && ArePhoneticallySimilar(prevDeletion, inline);
                    return GenerateAutomationNameForInsertion(actualStart, actualEnd, isSimilar);
                }
                case Deletion deletion:
                {
                    var isSimilar = inline.NextInline is Insertion nextInsertion && ArePhoneticallySimilar(inline, nextInsertion);
                    return GenerateAutomationNameForDeletion(actualStart, actualEnd, isSimilar);
                }
                default:
                    return new TextRange(actualStart, actualEnd).Text;
            }
        }

        /// <summary>
        /// Decides whether a replacement is close enough in writing to be confused when read aloud.
        /// For example, "their" replaced by "there": both are 5 chars long, so they pass the length
        /// checks, and two substitutions turn one into the other, so the pair is spelled.
        /// </summary>
        private static bool ArePhoneticallySimilar(Inline oldTextInline, Inline newTextInline)
        {
            var oldText = new TextRange(oldTextInline.ContentStart, oldTextInline.ContentEnd).Text;
            var newText = new TextRange(newTextInline.ContentStart, newTextInline.ContentEnd).Text;

            // Check if text is too long
            if (oldText.Length > 30 || newText.Length > 30)
            {
                return false;
            }

            // Skip for very small differences (1 character)
            if (oldText.Length <= 1 || newText.Length <= 1)
            {
                return false;
            }

            // Allow grouping if lengths differ by 2 or fewer
            var lengthDifference = System.Math.Abs(oldText.Length - newText.Length);
            // An edit distance can never be smaller than the length difference, so this rejects
            // pairs the distance test would reject anyway, before the costlier computation.
            if (lengthDifference > 2)
            {
                return false;
            }

            // Calculate Levenshtein distance
            var distance = Diff.CalculateLevenshteinDistance(oldText, newText);

            // Allow up to 2 changes
            return distance <= 2;
        }

        /// <summary>
        /// Builds the announcement for inserted text. For example, inserting "there" next to a
        /// similar deletion gives INSERT "there (spelled t h e r e)", with the closing quote placed
        /// after the spelled part.
        /// </summary>
        private static string GenerateAutomationNameForInsertion(TextPointer startPointer, TextPointer endPointer, bool shouldSpell)
        {
            var insertedText = new TextRange(startPointer, endPointer).Text;
            // Empty text also counts as whitespace here, so an empty range returns an empty string
            // with no INSERT prefix.
            if (IsEntirelyWhitespace(insertedText))
            {
                return insertedText.ReplaceWhitespaceWithName();
            }

            var result = new System.Text.StringBuilder($"INSERT \"{insertedText.ReplacePunctuationWithName()}");
            // IsEntirelyPunctuation uses the Unicode punctuation category, not the name table, so
            // text made only of symbols such as "+" or "$" is still spelled.
            if (shouldSpell && !IsEntirelyPunctuation(insertedText))
            {
                var spelledOut = SpellOut(insertedText);
                result.Append($" (spelled {spelledOut})");
            }

            result.Append("\"");
            return result.ToString();
        }

        /// <summary>
        /// Mirrors the insertion method with a DELETE prefix; both must keep the same format so a
        /// replaced word reads as a matching pair.
        /// </summary>
        private static string GenerateAutomationNameForDeletion(TextPointer startPointer, TextPointer endPointer, bool shouldSpell)
        {
            var deletedText = new TextRange(startPointer, endPointer).Text;
            if (IsEntirelyWhitespace(deletedText))
            {
                return deletedText.ReplaceWhitespaceWithName();
            }

            var result = new System.Text.StringBuilder($"DELETE \"{deletedText.ReplacePunctuationWithName()}");
            if (shouldSpell && !IsEntirelyPunctuation(deletedText))
            {
                var spelledOut = SpellOut(deletedText);
                result.Append($" (spelled {spelledOut})");
            }

            result.Append("\"");
            return result.ToString();
        }

        /// <summary>
        /// Spells text as its characters separated by single spaces, naming any punctuation, so
        /// "it's" becomes "i t apostrophe s".
        /// </summary>
        private static string SpellOut(string originalText)
        {
            var result = new System.Text.StringBuilder();
            foreach (var c in originalText)
            {
                var originalChar = c.ToString();
                var originalcCharWithPunctuation = originalChar.ReplacePunctuationWithName();
                // A character the table does not name comes back unchanged from
                // ReplacePunctuationWithName, which is how this comparison tells named characters
                // apart.
                if (originalcCharWithPunctuation != originalChar)
                {
                    result.Append($"{originalcCharWithPunctuation} ");
                }
                else
                {
                    result.Append($"{c} ");
                }
            }
            return result.ToString().Trim();
        }

        /// <summary>
        /// Returns true for an empty string, since no character fails the test.
        /// </summary>
        private static bool IsEntirelyWhitespace(string text)
        {
            foreach (var c in text)
            {
                if (!char.IsWhiteSpace(c))
                {
                    return false;
                }
            }
            return true;
        }

        private static bool IsEntirelyPunctuation(string text)
        {
            foreach (var c in text)
            {
                if (!char.IsPunctuation(c))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
