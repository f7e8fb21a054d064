// Stand-in for the checking service: the one plain rule it checks by (a word written twice in a row), the
// tone it reads from the punctuation, and the scores that follow from the number of open alerts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace CheckingServer
{
    public static class TextRules
    {
        public const string RepeatedWordCategory = "RepeatedWord";

        private static readonly Regex Repeated = new Regex(@"\b(\w+)(\s+)(\1)\b", RegexOptions.IgnoreCase);
        private static readonly Regex Word = new Regex(@"\w+");

        /// <summary>A word written twice in a row: the place of both, and the word.</summary>
        public sealed class Finding
        {
            public int Begin;
            public int End;
            public string Word;
            public string Text;

            public bool Same(Finding other) => other.Begin == Begin && other.End == End && other.Text == Text;
        }

        public static List<Finding> RepeatedWords(string text) =>
            Repeated.Matches(text).Cast<Match>()
                .Select(m => new Finding { Begin = m.Index, End = m.Index + m.Length, Word = m.Groups[1].Value, Text = m.Value })
                .ToList();

        /// <summary>The alert of a repeated word: replacing both words with one.</summary>
        public static JObject Alert(int id, int rev, Finding finding) => new JObject
        {
            ["action"] = "alert",
            ["id"] = id.ToString(),
            ["rev"] = rev,
            ["begin"] = finding.Begin,
            ["end"] = finding.End,
            ["highlightBegin"] = finding.Begin,
            ["highlightEnd"] = finding.End,
            ["text"] = finding.Text,
            ["highlightText"] = finding.Text,
            ["title"] = "Repeated word",
            ["explanation"] = "The word \"" + finding.Word + "\" is written twice in a row.",
            ["details"] = "",
            ["examples"] = "",
            ["category"] = RepeatedWordCategory,
            ["categoryHuman"] = "Repeated word",
            ["group"] = "Correctness",
            ["pid"] = "1",
            ["pname"] = RepeatedWordCategory,
            ["sentence_no"] = 0,
            ["replacements"] = new JArray(finding.Word),
            ["todo"] = "remove the repetition",
            ["impact"] = "critical",
            ["free"] = true,
            ["cardLayout"] = new JObject
            {
                ["group"] = "Correctness",
                ["outcome"] = "Correctness",
                ["userMuteCategory"] = RepeatedWordCategory,
                ["userMuteCategoryDescription"] = "Repeated words"
            },
            ["extra_properties"] = new JObject { ["add_to_dict"] = "true" },
            // The same alert in its multirange form: the repetition as the context and its
            // highlight, and the edit of the replacement (keep the first word, drop the rest).
            ["transformJson"] = new JObject
            {
                ["context"] = new JObject { ["s"] = finding.Begin, ["e"] = finding.End },
                ["highlights"] = new JArray(new JObject { ["s"] = 0, ["e"] = finding.End - finding.Begin, ["type"] = "main" }),
                ["alternatives"] = new JArray(new JObject
                {
                    ["ops"] = new JArray(new JObject { ["retain"] = finding.Word.Length }, new JObject { ["delete"] = finding.End - finding.Begin - finding.Word.Length })
                })
            }
        };

        /// <summary>The tones of the text: excited for each '!', curious for each '?', neutral when it has neither.</summary>
        public static JObject Emotions(string text)
        {
            int excited = text.Count(c => c == '!'), curious = text.Count(c => c == '?');
            var emotions = new JArray();
            if (excited + curious == 0)
                emotions.Add(Emotion("neutral", "\U0001F610", 1.0));
            if (excited > 0)
                emotions.Add(Emotion("excited", "\U0001F929", (double) excited / (excited + curious)));
            if (curious > 0)
                emotions.Add(Emotion("curious", "\U0001F914", (double) curious / (excited + curious)));
            return new JObject { ["action"] = "emotions", ["emotions"] = emotions, ["brandTonesEnabled"] = false };
        }

        private static JObject Emotion(string name, string emoji, double confidence) =>
            new JObject { ["name"] = name, ["emoji"] = emoji, ["confidence"] = Math.Round(confidence, 3) };

        public static double Score(int openAlerts) => Math.Max(0, 100 - 5 * openAlerts);

        public static JObject OutcomeScores(int openAlerts) => new JObject
        {
            ["Clarity"] = 100.0,
            ["Correctness"] = Math.Max(0.0, 100.0 - 10.0 * openAlerts),
            ["Engagement"] = 100.0,
            ["Tone"] = 100.0
        };

        /// <summary>The word that begins at, or runs over, the position.</summary>
        public static string WordAt(string text, int position) =>
            Word.Matches(text).Cast<Match>().Where(m => m.Index <= position && position < m.Index + Math.Max(m.Length, 1)).Select(m => m.Value).FirstOrDefault();
    }
}
