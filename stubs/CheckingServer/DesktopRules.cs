// Stand-in for the checking service: what the desktop's session (082) adds to the protocol, computed from
// the text: a heatmap (one heatline per sentence, its intensity the sentence's share of long words), a
// server-built card with the text's word count for clients that can show text cards, and snippets (the
// document's sentences, the first word naming each). Feedback on tones, autocorrections and snippets is
// taken as "feedback" and kept with the rest of what the clients sent. A text-actions rewrite of a range of
// the text leaves out its filler words.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace CheckingServer
{
    public static class DesktopRules
    {
        private static readonly Regex Sentence = new Regex(@"[^.!?\n]*\w[^.!?\n]*[.!?]?");
        private static readonly Regex Word = new Regex(@"\w+");
        private static readonly Regex Filler = new Regex(@"\b(really|very|just|actually|basically)\s+", RegexOptions.IgnoreCase);

        public sealed class Heatline
        {
            public int Id;
            public int Begin;
            public int End;
            public float Intensity;
            public string Text;
        }

        public static List<Heatline> Heatlines(string text) =>
            Sentence.Matches(text).Cast<Match>().Select((m, i) =>
            {
                var words = Word.Matches(m.Value).Cast<Match>().ToList();
                var longWords = words.Count(w => w.Length > 6);
                return new Heatline { Id = i + 1, Begin = m.Index, End = m.Index + m.Length, Text = m.Value, Intensity = words.Count == 0 ? 0 : (float) longWords / words.Count };
            }).ToList();

        /// <summary>The heatmap of a revision: the heatlines before it removed, the text's added.</summary>
        public static JObject Heatmap(int rev, IEnumerable<int> previousIds, List<Heatline> heatlines) => new JObject
        {
            ["action"] = "heatmap",
            ["rev"] = rev,
            ["originalRev"] = rev,
            ["attentionScore"] = heatlines.Count == 0 ? 0 : 1 - heatlines.Average(h => h.Intensity),
            ["remove"] = new JArray(previousIds),
            ["add"] = new JArray(heatlines.Select(h => new JObject
            {
                ["id"] = h.Id, ["begin"] = h.Begin, ["end"] = h.End, ["text"] = h.Text, ["intensities"] = new JArray(h.Intensity)
            })),
        };

        /// <summary>True when the client's start named "text" among the card components it shows.</summary>
        public static bool ShowsTextCards(JObject start) =>
            ((start?["sduiFeatures"]?["supportedComponents"] as JArray) ?? new JArray()).Any(c => (string) c == "text");

        /// <summary>The word-count card: added the first time, updated after, removed for an empty text.</summary>
        public static JObject WordCountCard(int rev, string text, bool shown)
        {
            var words = Word.Matches(text).Count;
            if (words == 0)
                return shown ? new JObject { ["action"] = "sdui_remove", ["messageId"] = Guid.NewGuid().ToString("N"), ["sduiRootId"] = "word-count" } : null;
            return new JObject
            {
                ["action"] = shown ? "sdui_update" : "sdui_add",
                ["messageId"] = Guid.NewGuid().ToString("N"),
                ["rev"] = rev,
                ["sduiRootId"] = "word-count",
                ["sdui"] = new JObject { ["type"] = "text", ["text"] = words + (words == 1 ? " word" : " words") },
            };
        }

        /// <summary>The snippets list: each sentence of the text, named by its first word.</summary>
        public static JObject Snippets(string text) => new JObject
        {
            ["isEnabled"] = true,
            ["institutionName"] = "Local",
            ["snippets"] = new JArray(Heatlines(text).Select(h => new JObject
            {
                ["id"] = "s" + h.Id,
                ["name"] = Word.Match(h.Text).Value,
                ["content"] = h.Text.Trim(),
                ["hierarchy"] = "Personal",
            })),
            ["userShortcuts"] = new JObject { ["snippetsTrigger"] = "\\", ["createSnippetTrigger"] = "+" },
        };

        /// <summary>
        /// The final rewrite of the request's range of the text (all of it without a range), the
        /// request's correlation id kept and its kind named in the metadata.
        /// </summary>
        public static JObject Rewrite(JObject request, string text)
        {
            var range = request["scope"]?["range"];
            var begin = Math.Min(Math.Max(0, (int?) range?["start"] ?? 0), text.Length);
            var end = Math.Min(Math.Max(begin, (int?) range?["end"] ?? text.Length), text.Length);
            var kind = (string) request["kind"]?["kind"] ?? "default";
            return new JObject
            {
                ["action"] = "text_actions:rewriteResult",
                ["id"] = request["id"],
                ["correlationId"] = request["correlationId"],
                ["metadata"] = new JObject { ["promptType"] = new JObject { ["json"] = JsonString(kind) } },
                ["kind"] = "final",
                ["actionId"] = new JObject { ["id"] = kind },
                ["extraProperties"] = new JObject(),
                ["rewrite"] = Filler.Replace(text.Substring(begin, end - begin), ""),
                ["explanation"] = "Filler words left out.",
            };
        }

        private static string JsonString(string value) => new JValue(value).ToString(Newtonsoft.Json.Formatting.None);
    }
}
