// Stand-in for the checking service: the AI writing ("cheetah:" messages) by plain rules computed from the prompt
// and the field's text. A session's start is answered with the user's usage and the context it opens with (the
// actions offered for the selection). A prompt's text comes a word at a time ("cheetah:generatedChunk"), then whole
// as a delta ("cheetah:generatedResult"), then a "cheetah:result" with the usage and the result's context (its id
// and the actions it suggests next). A typed prompt rewrites the text to work on (the previous text it follows up
// on, else the selection) as a sentence: without its filler words, or with its contractions written out when the
// prompt asks for formal text; without such text it turns the prompt's words into a sentence. The actions do the
// same: "shorten" leaves out the filler words, "formal" writes the contractions out. A prompt with nothing to write
// from and an unknown action are answered with a "cheetah:result" naming the error.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace CheckingServer
{
    public static class CheetahRules
    {
        public const int PromptsAllocated = 100;
        private static readonly Regex Filler = new Regex(@"\b(really|very|just|actually|basically)\s+", RegexOptions.IgnoreCase);
        private static readonly Regex Contraction = new Regex(@"\b(\w+)(n't|'re|'m|'ll|'ve)\b", RegexOptions.IgnoreCase);
        private static readonly Regex Token = new Regex(@"\S+\s*");

        /// <summary>The usage after the prompts used: the allocation refills on the first of next month.</summary>
        public static JObject Usage(int promptsUsed)
        {
            var now = DateTime.UtcNow;
            return new JObject
            {
                ["promptsRemaining"] = Math.Max(0, PromptsAllocated - promptsUsed),
                ["promptsAllocated"] = PromptsAllocated,
                ["refillDate"] = new DateTimeOffset(now.Year, now.Month, 1, 0, 0, 0, TimeSpan.Zero).AddMonths(1).ToString("o"),
            };
        }

        /// <summary>The context a session opens with: the actions on the selection, none without one.</summary>
        public static JObject StartContext(int id, string text, JToken selectedRange, int promptsUsed) => new JObject
        {
            ["action"] = "cheetah:setContext",
            ["id"] = id,
            ["promptId"] = id,
            ["context"] = Context(id, Range(text, selectedRange).Length > 0),
            ["usage"] = Usage(promptsUsed),
        };

        /// <summary>The replies to a "cheetah:generate": its text in pieces, whole, then the result; or the error.</summary>
        public static JObject[] Generate(JObject request, string text, ref int promptsUsed)
        {
            var id = (int) request["id"];
            var source = (string) request["metadata"]?["previousText"];
            source = string.IsNullOrEmpty(source) ? Range(text, request["selectedRange"]) : source;
            var kind = (string) request["prompt"]?["kind"];
            var prompt = (string) request["prompt"]?["value"] ?? "";
            string result;
            if (kind == "command")
                result = prompt == "shorten" || prompt == "formal" ? Rewrite(source, prompt) : null;
            else
                result = source.Trim().Length > 0 ? Rewrite(source, prompt.IndexOf("formal", StringComparison.OrdinalIgnoreCase) >= 0 ? "formal" : "shorten")
                    : Sentence(prompt);
            if (string.IsNullOrEmpty(result))
            {
                var error = kind == "command" && result == null ? "Unknown action " + prompt : "Type what to write, or select the text to rewrite.";
                return new[] { Error(id, error, promptsUsed) };
            }
            promptsUsed++;
            return Token.Matches(result).Cast<Match>()
                .Select(token => new JObject { ["action"] = "cheetah:generatedChunk", ["id"] = id, ["promptId"] = id, ["token"] = token.Value })
                .Append(new JObject
                {
                    ["action"] = "cheetah:generatedResult",
                    ["id"] = id,
                    ["promptId"] = id,
                    ["result"] = new JObject { ["kind"] = "delta", ["delta"] = new JObject { ["ops"] = new JArray(new JObject { ["insert"] = result }) } },
                })
                .Append(new JObject { ["action"] = "cheetah:result", ["id"] = id, ["promptId"] = id, ["usage"] = Usage(promptsUsed), ["context"] = Context(id, true) })
                .ToArray();
        }

        /// <summary>A failed request's result: the usage and what the user is told.</summary>
        public static JObject Error(int id, string message, int promptsUsed) => new JObject
        {
            ["action"] = "cheetah:result",
            ["id"] = id,
            ["promptId"] = id,
            ["usage"] = Usage(promptsUsed),
            ["error"] = new JObject { ["message"] = message },
        };

        private static JObject Context(int id, bool hasText) => new JObject
        {
            ["id"] = "context-" + id,
            ["actions"] = hasText
                ? new JArray(Action("shorten", "Make it shorter"), Action("formal", "Make it formal"))
                : new JArray(),
        };

        private static JObject Action(string id, string label) => new JObject { ["id"] = id, ["label"] = label, ["args"] = new JArray() };

        /// <summary>The text as a sentence, without its filler words, or with its contractions written out.</summary>
        private static string Rewrite(string source, string rule) =>
            source.Trim().Length == 0 ? "" : Sentence(rule == "formal" ? Contraction.Replace(source, Expand) : Filler.Replace(source, ""));

        private static string Expand(Match contraction)
        {
            var word = contraction.Groups[1].Value;
            switch (contraction.Groups[2].Value.ToLowerInvariant())
            {
                case "n't": return (word.Equals("ca", StringComparison.OrdinalIgnoreCase) ? word + "n" : word.Equals("wo", StringComparison.OrdinalIgnoreCase) ? "will" : word) + " not";
                case "'re": return word + " are";
                case "'m": return word + " am";
                case "'ll": return word + " will";
                default: return word + " have";
            }
        }

        /// <summary>The words with one space between them, a capital first and a full stop last unless it ends one.</summary>
        private static string Sentence(string words)
        {
            var sentence = string.Join(" ", words.Split((char[]) null, StringSplitOptions.RemoveEmptyEntries));
            if (sentence.Length == 0)
                return "";
            sentence = char.ToUpperInvariant(sentence[0]) + sentence.Substring(1);
            return ".!?".IndexOf(sentence[sentence.Length - 1]) >= 0 ? sentence : sentence + ".";
        }

        private static string Range(string text, JToken range)
        {
            var start = Math.Max(0, Math.Min((int?) range?["start"] ?? 0, text.Length));
            var end = Math.Max(start, Math.Min((int?) range?["end"] ?? 0, text.Length));
            return text.Substring(start, end - start);
        }
    }
}
