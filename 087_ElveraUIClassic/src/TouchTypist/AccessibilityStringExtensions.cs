/*
 * Turns punctuation, symbols and whitespace characters into spoken names for accessibility text,
 * using two fixed lookup tables keyed by single characters. Both extension methods walk the input
 * one char at a time. Each character found in their table is replaced by a space and its name,
 * every other character is copied unchanged, and the result is trimmed. The two methods are
 * independent: a caller picks one or applies them in turn, as the accessibility text generator
 * does by checking whether text is all whitespace first.
 */
using System.Collections.Generic;

namespace Elvera.UI.Classic.TouchTypist
{
    public static class AccessibilityStringExtensions
    {
        /// <summary>
        /// Maps each punctuation or symbol character to the words a screen reader should say. Keys
        /// are single UTF-16 chars, so only characters that fit in one code unit can be listed.
        /// Adding a key twice makes the initializer's Add throw while the static fields are built,
        /// which breaks every method of the class.
        /// </summary>
        private static readonly Dictionary<char, string> _punctuationMap = new Dictionary<char, string>
        {
            // Common Punctuation
            { '.', "dot" },
            { ',', "comma" },
            { ':', "colon" },
            { ';', "semi-colon" },
            { '…', "ellipsis" },
            { '!', "exclamation mark" },
            { '?', "question mark" },
            { '\'', "apostrophe" },
            { '"', "quotation mark" },
            { '“', "left double quotation mark" },
            { '”', "right double quotation mark" },
            { '‘', "left single quotation mark" },
            { '’', "right single quotation mark" },
            { '-', "dash" },
            { '–', "en-dash" },
            { '—', "em-dash" },

            // Brackets & Braces
            { '(', "open parenthesis" },
            { ')', "close parenthesis" },
            { '[', "open bracket" },
            { ']', "close bracket" },
            { '{', "open brace" },
            { '}', "close brace" },

            // Slashes & Symbols
            { '/', "slash" },
            { '\\', "backslash" },
            { '&', "ampersand" },
            { '#', "hash" },
            { '@', "at symbol" },
            { '©', "copyright" },
            { '®', "registered trademark" },
            { '™', "trademark" },
            { '*', "asterisk" },

            // Currency
            { '%', "percent" },
            { '$', "dollar sign" },
            { '€', "euro sign" },
            { '£', "pound sign" },
            { '¥', "yen sign" },
            { '₹', "rupee sign" },

            // Misc
            { '^', "caret" },
            { '~', "tilde" },
            { '`', "accent" },
            { '|', "pipe" },
            { '_', "underscore" },
            { '=', "equals" },
            { '+', "plus" },
            { '<', "angle bracket open" },
            { '>', "angle bracket close" },

            // Mathematical / Logical Symbols
            { '§', "section sign" },
            { '¶', "paragraph sign" },
            { '∧', "logical and" },
            { '∨', "logical or" },
            { '⊂', "subset" },
            { '⊃', "superset" },
            { '°', "degree" },
            { '¼', "fraction one-quarter" },
            { '½', "fraction one-half" },
            { '¾', "fraction three-quarters" },

            // Misc Operators and Common Shorthands
            { '•', "bullet" },
            { '‣', "triangle bullet" },
            { '→', "right arrow" },
            { '←', "left arrow" },
            { '↑', "up arrow" },
            { '↓', "down arrow" },
            { '×', "multiplication sign" },
            { '÷', "division sign" },
            { '±', "plus-minus sign" },
            { '∞', "infinity" },
            { '√', "square root" },
            { '∑', "summation symbol" },
        };

        /// <summary>
        /// Maps space, tab and the Unicode space characters to their names for
        /// ReplaceWhitespaceWithName. It is kept apart from the punctuation table so each kind of
        /// character is named only by its own method.
        /// </summary>
        private static readonly Dictionary<char, string> _whitespaceMap = new Dictionary<char, string>
        {
            // Common Whitespace
            { ' ', "space" },
            { '\t', "tab" },
            { '\u00A0', "non-breaking space" },

            // Unicode Spaces
            { '\u2002', "en space" },
            { '\u2003', "em space" },
            { '\u2004', "three-per-em space" },
            { '\u2005', "four-per-em space" },
            { '\u2006', "six-per-em space" },
            { '\u2007', "figure space" },
            { '\u2008', "punctuation space" },
            { '\u2009', "thin space" },
            { '\u200A', "hair space" },
            { '\u200B', "zero width space" },

            // Other Unicode Spaces
            { '\u202F', "narrow no-break space" },
            { '\u205F', "medium mathematical space" },
            { '\u3000', "ideographic space" },
        };

        /// <summary>
        /// Replaces every character found in the punctuation table with its name, leaving letters,
        /// digits and whitespace as they were.
        /// </summary>
        public static string ReplacePunctuationWithName(this string input)
        {
            // Null, empty and whitespace-only input is returned as it is, without trimming.
            if (string.IsNullOrWhiteSpace(input))
            {
                return input;
            }

            var result = new System.Text.StringBuilder();

            foreach (char c in input)
            {
                if (_punctuationMap.TryGetValue(c, out var name))
                {
                    // A name is prefixed with a space so it stands apart from the preceding text;
                    // for example "Hi!" becomes "Hi exclamation mark".
                    result.Append($" {name}");
                }
                else
                {
                    result.Append(c);
                }
            }

            // Trim drops the space added before a name at the very start, as in "." giving "dot",
            // and also any whitespace the input itself began or ended with.
            return result.ToString().Trim();
        }

        /// <summary>
        /// Names each space, tab or Unicode space character found in the whitespace table, leaving
        /// all other characters as they were; for example " \t" builds " space tab" and returns
        /// "space tab".
        /// </summary>
        public static string ReplaceWhitespaceWithName(this string input)
        {
            // Null and empty input is returned unchanged; a string made only of spaces is named,
            // as "space space".
            if (string.IsNullOrEmpty(input))
            {
                return input;
            }

            var result = new System.Text.StringBuilder();

            foreach (char c in input)
            {
                if (_whitespaceMap.TryGetValue(c, out var name))
                {
                    result.Append($" {name}");
                }
                else
                {
                    result.Append(c);
                }
            }

            return result.ToString().Trim();
        }
    }
}
