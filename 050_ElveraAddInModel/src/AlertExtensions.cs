/*
 * Compares strings while treating typographic quotes, dashes, spaces and a few control characters
 * as their plain ASCII forms, and turns an alert into JSON. Each comparison method checks lengths
 * first and then hands a character range to CompareStrings, which looks characters up in
 * Replacements only where they differ.
 */
using System.Collections.Generic;
using Elvera.AddIn.Utils;
using Elvera.Api.Data;

namespace Elvera.AddIn.Model
{
    public static class AlertExtensions
    {
        /// <summary>
        /// Each key is folded to its value before comparing, so a typographic apostrophe and '`'
        /// both become '\'' and "don’t" matches "don't". '\r' becomes '\n' and '\a' becomes a
        /// space, the same swaps XUnitList.GetFullText makes on unit text.
        /// </summary>
        static readonly Dictionary<char, char> Replacements = new Dictionary<char, char>
        {
            { '`', '\'' },
            { '´', '\'' },
            { '’', '\'' },
            { '‛', '\'' },
            { '«', '"'  },
            { '‘', '\'' },
            { '»', '"'  },
            { '“', '"'  },
            { '”', '"'  },
            { '„', '"'  },
            { '‟', '"'  },
            { '\u00AD', '-'  },
            { '‐', '-'  },
            { '‑', '-'  },
            { '‒', '-'  },
            { '–', '-'  },
            { '—', '-'  },
            { '－', '-'  },
            { '\u205F', ' '  },
            { '\u00A0', ' '  },
            { '\u2000', ' '  },
            { '\u2001', ' '  },
            { '\u2002', ' '  },
            { '\u2003', ' '  },
            { '\u2004', ' '  },
            { '\u2005', ' '  },
            { '\u2006', ' '  },
            { '\u2007', ' '  },
            { '\u2008', ' '  },
            { '\u2009', ' '  },
            { '\u200A', ' '  },
            { '\u200B', ' '  },
            { '\u200C', ' '  },
            { '\u200D', ' '  },
            { '\u200E', ' '  },
            { '\u200F', ' '  },
            { '\u3000', ' '  },
            { '…', '.'  },
            { '\a', ' '  },
            { '\r', '\n' },
        };

        /// <summary>
        /// Compares only the first len characters, so callers must make sure both strings are at
        /// least that long. Characters that are already equal are skipped. Otherwise each one is
        /// folded through Replacements, unmapped characters stay as they are, and any difference
        /// left fails the match.
        /// </summary>
        static bool CompareStrings(string s1, string s2, int len)
        {
            char ch1, ch2, ch;

            for (var i = 0; i < len; i++)
            {
                ch1 = s1[i];
                ch2 = s2[i];
                if (ch1 == ch2)
                    continue;

                if (Replacements.TryGetValue(ch1, out ch))
                    ch1 = ch;

                if (Replacements.TryGetValue(ch2, out ch))
                    ch2 = ch;

                if (ch1 != ch2)
                    return false;
            }
            return true;
        }

        public static bool EqualsToAlertText(this string text, string alertText)
        {
            var len = alertText.Length;

            // The lengths must be equal exactly, since folding maps one character to one character
            // and never changes a length.
            if (text.Length != len)
                return false;

            return CompareStrings(text, alertText, len);
        }

        public static bool StartsWithAlertText(this string text, string alertText)
        {
            var len = alertText.Length;

            // Only the first alertText.Length characters of text are compared, so text may be
            // longer.
            if (text.Length < len)
                return false;

            return CompareStrings(text, alertText, len);
        }

        public static bool EndsWithAlertText(this string text, string alertText)
        {
            var alertTextLength = alertText.Length;
            // Both strings go through ReverseString and their leading alertTextLength characters
            // are compared, which matches the tail of text against alertText.
            return text.Length >= alertTextLength &&
                CompareStrings(text.ReverseString(), alertText.ReverseString(), alertTextLength);
        }

        /// <summary>
        /// Uses Json.NET with its default settings.
        /// </summary>
        public static string ToJsonString(this Alert alert)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(alert);
        }
    }
}
