/*
 * Builds one regex from the DLP configuration's patterns at construction and reuses it for every
 * replacement call. Patterns are sorted by priority, each optionally preceded by its prefix
 * alternatives, wrapped in a group named after its key and joined with "|". Regex alternation
 * tries branches left to right, so a lower priority value wins where several patterns match at one
 * position.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Elvera.Services.IxtaVia.Models;
using Elvera.Utils;
using LanguageExt;

namespace Elvera.Services.CoreApi.Session.Dlp.TextReplacement.Strategies
{
    /// <summary>
    ///     Replaces sensitive data in text using a combined regex.
    /// </summary>
    internal class CombinedRegexReplacementStrategy : ITextReplacementStrategy
    {
        private readonly Regex _sensitiveRx;

        public CombinedRegexReplacementStrategy(DlpConfiguration dlpConfiguration)
        {
            _sensitiveRx = BuildCombinedRegex(dlpConfiguration);
        }

        public string ReplaceInText(string text, Func<string, string> replacer)
        {
            // The replacer gets the whole matched text, including any prefix, and its return value
            // takes the match's place.
            return _sensitiveRx.Replace(text, match => replacer(match.Value));
        }

        private static Regex BuildCombinedRegex(DlpConfiguration dlpConfiguration)
        {
            var regs = dlpConfiguration.Patterns
                                       .OrderBy(x => x.Value.Priority)
                                       .Map(item =>
                                       {
                                           // For example, prefixes ["a","b"] with regex "\d+" give
                                           // "(a|b)\d+".
                                           var regex = item.Value.Prefixes.Length != 0
                                                           ? $"({item.Value.Prefixes.Joined("|")}){item.Value.Regex}"
                                                           : item.Value.Regex;
                                           // The key becomes a group name, so a key that is not a
                                           // valid group name makes the Regex constructor throw.
                                           return $"(?<{item.Key}>{regex})";
                                       });

            return new Regex(regs.Joined("|"), RegexOptions.Compiled);
        }
    }
}
