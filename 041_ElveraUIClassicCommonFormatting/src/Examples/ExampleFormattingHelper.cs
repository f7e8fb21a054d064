using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Elvera.UI.Classic.Common.Formatting.Examples {
    /// <summary>
    /// Reads an alert's examples (simple HTML) into groups for the learn-more card.
    /// </summary>
    public static class ExampleFormattingHelper {
        private static readonly Regex _paragraphs = new Regex(@"</p\s*>|\n\s*\n", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly Regex _lines = new Regex(@"<br\s*/?>|\n", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly Regex _paragraphStart = new Regex(@"<p(\s[^>]*)?>", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// Each paragraph (a p element, or text between blank lines) is a group and each of its
        /// lines an example; blank ones are skipped. No examples give an empty list.
        /// </summary>
        public static List<ExampleGroup> GetExampleGroups(string examples) {
            if (string.IsNullOrWhiteSpace(examples)) {
                return new List<ExampleGroup>();
            }

            return _paragraphs.Split(examples)
                .Select(paragraph => _lines.Split(_paragraphStart.Replace(paragraph, string.Empty))
                    .Where(line => !string.IsNullOrWhiteSpace(line))
                    .Select(line => FormattingHelper.FormatExplanation(line.Trim()))
                    .ToList())
                .Where(lines => lines.Count > 0)
                .Select(lines => new ExampleGroup(lines))
                .ToList();
        }
    }
}
