/*
 * Parses strings of the form name:value;name:value; into pairs, with a backslash making the next
 * character literal. EnumerateAttributes first shortens base64 payloads, then runs a per-character
 * state machine. It fills a name and a value builder and emits a pair through TryCreateAttribute
 * at each ';' and at the end of input. ParseAttributes collects the pairs into a dictionary.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Elvera.Utils.Automation.Utils
{
    public class Accessible2AttributesParser
    {
        /// <summary>
        /// A name seen more than once keeps its last value; both branches amount to result[key] =
        /// value.
        /// </summary>
        public static Dictionary<string, string> ParseAttributes(string attributeString)
        {
            var result = new Dictionary<string, string>();
            foreach (var attribute in EnumerateAttributes(attributeString))
            {
                if (!result.ContainsKey(attribute.Key))
                {
                    result.Add(attribute.Key, attribute.Value);
                }
                else
                {
                    result[attribute.Key] = attribute.Value;
                }
            }
            return result;
        }

        /// <summary>
        /// Lazy: trimming and parsing start on the first MoveNext, and null or whitespace-only
        /// input yields nothing. Example: a:1;b\:c:2 yields (a, 1) and (b:c, 2).
        /// </summary>
        public static IEnumerable<KeyValuePair<string, string>> EnumerateAttributes(string attributeString)
        {
            attributeString = TrimBase64ImageAttributes(attributeString);

            if (string.IsNullOrWhiteSpace(attributeString))
            {
                yield break;
            }

            State state = State.Name;
            var nameBuilder = new StringBuilder();
            var valueBuilder = new StringBuilder();

            foreach (char c in attributeString)
            {
                switch (state)
                {
                    case State.Name:
                        if (c == ':')
                        {
                            state = State.Value;
                        }
                        else if (c == ';')
                        {
                            // A ';' before any ':' ends a name with no value, so "flag;" yields
                            // (flag, "").
                            if (TryCreateAttribute(out KeyValuePair<string, string> attribute1, ref nameBuilder, ref valueBuilder))
                            {
                                yield return attribute1;
                            }
                        }
                        else if (c == '\\')
                        {
                            state = State.NameEscape;
                        }
                        else
                        {
                            nameBuilder.Append(c);
                        }
                        break;
                    case State.NameEscape:
                        // The escaped character, even ':' or ';', becomes part of the name.
                        nameBuilder.Append(c);
                        state = State.Name;
                        break;
                    case State.Value:
                        if (c == ';')
                        {
                            if (TryCreateAttribute(out KeyValuePair<string, string> attribute2, ref nameBuilder, ref valueBuilder))
                            {
                                yield return attribute2;
                            }
                            state = State.Name;
                        }
                        else if (c == '\\')
                        {
                            state = State.ValueEscape;
                        }
                        else
                        {
                            // A ':' inside a value is kept as text, so "url:a:b;" yields (url,
                            // "a:b").
                            valueBuilder.Append(c);
                        }
                        break;
                    case State.ValueEscape:
                        // In this mode, we treat the character literaly and simply go back to the Value state.
                        valueBuilder.Append(c);
                        state = State.Value;
                        break;
                }
            }

            // Emits the pair still pending when input ends without a trailing ';'.
            if (TryCreateAttribute(out KeyValuePair<string, string> lastAttribute, ref nameBuilder, ref valueBuilder))
            {
                yield return lastAttribute;
            }
        }

        private static string TrimBase64ImageAttributes(string attributeString)
        {
            // Unity base64 images in chrome's innertText take whole space and slow down parsing
            // This method removes them before processing
            if (string.IsNullOrWhiteSpace(attributeString))
            {
                return attributeString;
            }

            // Looks for the backslash-escaped form base64\, as it appears in the raw string and
            // replaces it up to, not including, the next ';', so the terminator survives. Example:
            // src:xbase64\,AAAA;w:1 becomes src:x[TRUNCATED_BASE_64_STRING];w:1.
            var base64Start = attributeString.IndexOf(@"base64\,");
            while (base64Start >= 0)
            {
                var base64End = attributeString.IndexOf(';', base64Start);
                if (base64End < 0)
                {
                    base64End = attributeString.Length - 1;
                }

                var before = attributeString.Substring(0, base64Start);
                var after = attributeString.Substring(base64End);

                attributeString = before + "[TRUNCATED_BASE_64_STRING]" + after;

                // Searched again from the start because the string changed; the marker no longer
                // contains the pattern, so each pass removes one occurrence.
                base64Start = attributeString.IndexOf(@"base64\,");
            }

            return attributeString;
        }

        /// <summary>
        /// Emits only when the name is non-empty, and clears both builders only in that case.
        /// </summary>
        private static bool TryCreateAttribute(out KeyValuePair<string, string> attribute, ref StringBuilder nameBuilder, ref StringBuilder valueBuilder)
        {
            var name = nameBuilder.ToString();
            var value = valueBuilder.ToString();

            if (!string.IsNullOrEmpty(name))
            {
                nameBuilder.Clear();
                valueBuilder.Clear();

                attribute = new KeyValuePair<string, string>(name, value);
                return true;
            }

            attribute = default;
            return false;
        }

        /// <summary>
        /// Escape states record that the previous character was a backslash inside a name or a
        /// value.
        /// </summary>
        private enum State
        {
            Name,
            NameEscape,
            Value,
            ValueEscape
        }
    }
}
