using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using LanguageExt;

namespace Elvera.Common.Batteries.Text
{
    public static class StringExtensions
    {
        private static readonly Regex _htmlTag = new Regex("<[^>]*>", RegexOptions.Compiled);

        /// <summary>
        /// The text without its HTML tags, e.g. "Make it <b>shorter</b>" gives "Make it shorter".
        /// </summary>
        public static string StripHtmlTags(this string text) => _htmlTag.Replace(text ?? string.Empty, string.Empty);

        /// <summary>
        /// The texts joined with nothing between them.
        /// </summary>
        public static string Concat(this IEnumerable<string> texts) => string.Concat(texts);

        /// <summary>
        /// The SHA-256 of the text's UTF-8 bytes, as lowercase hex.
        /// </summary>
        public static string CreateSHA256(string text)
        {
            using (var sha = SHA256.Create())
            {
                var hash = sha.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty));
                var builder = new StringBuilder(hash.Length * 2);
                foreach (var b in hash)
                {
                    builder.Append(b.ToString("x2"));
                }

                return builder.ToString();
            }
        }

        /// <summary>
        /// The text, or none when it is null or empty.
        /// </summary>
        public static Option<string> Optional(this string text) =>
            string.IsNullOrEmpty(text) ? Option<string>.None : Option<string>.Some(text);

        /// <summary>
        /// The text between two copies of the wrapper, e.g. "a" wrapped with "\"" gives "\"a\"".
        /// </summary>
        public static string WrapWith(this string text, string wrapper) => wrapper + text + wrapper;
    }
}
