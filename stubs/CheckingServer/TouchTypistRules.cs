// Stand-in for the checking service: the touch typist's rewrite of a range of the text by the stand-in's
// plain rules (a word written twice in a row is written once; a sentence begins with a capital letter),
// each change offered as a preview with the revert that undoes it.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace CheckingServer
{
    public static class TouchTypistRules
    {
        private static readonly Regex SentenceStart = new Regex(@"(?:^|[.!?]\s+)([a-z])");

        /// <summary>The "touch_typist:result" for the text's range from begin to end.</summary>
        public static JObject Result(int id, int touchTypistId, string correlationId, string text, int begin, int end)
        {
            var scope = text.Substring(begin, end - begin);
            var changes = TextRules.RepeatedWords(scope).Select(f => (Begin: f.Begin, End: f.End, Replacement: scope.Substring(f.Begin, f.Word.Length)))
                .ToList();
            foreach (Match start in SentenceStart.Matches(scope))
            {
                var at = start.Groups[1].Index;
                if (!changes.Any(c => c.Begin <= at && at < c.End))
                    changes.Add((at, at + 1, start.Groups[1].Value.ToUpperInvariant()));
            }
            var previews = new JArray();
            var reverts = new JArray();
            var rewritten = "";
            var copied = 0;
            var number = 0;
            foreach (var change in changes.OrderBy(c => c.Begin))
            {
                rewritten += scope.Substring(copied, change.Begin - copied);
                var at = begin + rewritten.Length;
                rewritten += change.Replacement;
                copied = change.End;
                number++;
                previews.Add(new JObject
                {
                    ["id"] = number,
                    ["position"] = Interval(begin + change.Begin, begin + change.End),
                    ["highlight"] = Interval(begin + change.Begin, begin + change.End),
                    ["description"] = change.Replacement.Length < change.End - change.Begin ? "Remove the repeated word" : "Begin the sentence with a capital letter",
                    ["replacement"] = change.Replacement,
                    ["revertId"] = number
                });
                reverts.Add(new JObject
                {
                    ["revertId"] = number,
                    ["highlightBegin"] = at,
                    ["highlightEnd"] = at + change.Replacement.Length,
                    ["text"] = scope.Substring(change.Begin, change.End - change.Begin)
                });
            }
            rewritten += scope.Substring(copied);
            return new JObject
            {
                ["action"] = "touch_typist:result",
                ["id"] = id,
                ["touchTypistId"] = touchTypistId,
                ["correlationId"] = correlationId,
                ["text"] = rewritten,
                ["textScope"] = Interval(begin, end),
                ["previews"] = previews,
                ["reverts"] = reverts,
                ["mode"] = "REWRITE"
            };
        }

        private static JObject Interval(int begin, int end) => new JObject { ["s"] = begin, ["e"] = end };
    }
}
