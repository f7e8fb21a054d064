// Stand-in for the checking service: the checking protocol of one connection, in one place. A session is
// started with "start" (refused for a refused token), takes "option"s, keeps the document that the
// "submit_ot" changes make, and answers each revision with its "alert"s, "remove"s of alerts that are gone,
// "emotions" and "finished"; it takes "feedback" (alert feedback, mutes), "add_to_dict", "synonyms",
// "plagiarism" and "ping". Each call is answered with its "id"; an error is sent without one. The desktop's
// additions (DesktopRules): a "heatmap" with each revision, a word-count card ("sdui_add"/"sdui_update"/
// "sdui_remove") for a client whose start names text cards, "get_snippets_list", the rewrites of the
// sidelines ("text_actions:invokeRewrite"), and the touch typist's "touch_typist:trigger", answered with the
// rewrite of its range (TouchTypistRules); its other actions are taken. The AI writing's "cheetah:startSession" and
// "cheetah:generate" are answered by CheetahRules, its "interrupt", "setVoice" and "feedback" are taken, and any
// other "cheetah:" action is answered with its error.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace CheckingServer
{
    public sealed class CapiProtocol : WebSocketBehavior
    {
        private readonly CheckingServer server;
        private readonly object gate = new object();
        private readonly TextDocument document = new TextDocument();
        private readonly Dictionary<string, string> options = new Dictionary<string, string>();
        private readonly HashSet<string> mutedCategories = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> dictionary = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<int, TextRules.Finding> ignoredAlerts = new Dictionary<int, TextRules.Finding>();
        private readonly Dictionary<int, TextRules.Finding> openAlerts = new Dictionary<int, TextRules.Finding>();
        private string sid;
        private JObject startMessage;
        private List<int> heatlineIds = new List<int>();
        private bool cardShown;
        private int touchTypistId;
        private int cheetahPrompts;

        public CapiProtocol(CheckingServer server)
        {
            this.server = server;
        }

        protected override void OnMessage(MessageEventArgs e)
        {
            if (!e.IsText)
                return;
            if (e.Data == "ping")
            {
                Send(new JObject { ["action"] = "pong" });
                return;
            }
            JObject message;
            try
            {
                message = JObject.Parse(e.Data);
            }
            catch (JsonException)
            {
                Error("bad_request");
                return;
            }
            server.Record(message);
            lock (gate)
                Handle(message);
        }

        private void Handle(JObject message)
        {
            var action = (string) message["action"] ?? "";
            var id = (string) message["id"];
            var failure = server.TakeFailure(action);
            if (failure != null)
            {
                Error(failure);
                return;
            }
            if (action == "ping")
            {
                Send(new JObject { ["action"] = "pong" });
                return;
            }
            if (action == "start")
            {
                startMessage = message;
                Start(id);
                return;
            }
            if (sid == null)
            {
                Error("not_authorized");
                return;
            }
            switch (action)
            {
                case "option":
                    options[(string) message["name"] ?? ""] = (string) message["value"];
                    Reply(action, id, new JObject());
                    break;
                case "submit_ot":
                    SubmitOt(id, message);
                    break;
                case "feedback":
                    Feedback(id, message);
                    break;
                case "get_snippets_list":
                    Reply(action, id, DesktopRules.Snippets(document.Text));
                    break;
                case "add_to_dict":
                    AddToDictionary(id, (string) message["word"]);
                    break;
                case "synonyms":
                    Synonyms(id, ToInt(message["rev"]), ToInt(message["begin"]));
                    break;
                case "text_actions:invokeRewrite":
                    Send(DesktopRules.Rewrite(message, document.Text));
                    break;
                case "plagiarism":
                    var rev = ToInt(message["rev"]);
                    Reply(action, id, new JObject { ["rev"] = rev });
                    Send(Finished(rev));
                    break;
                case "touch_typist:trigger":
                    TouchTypistTrigger(message);
                    break;
                case var touchTypist when touchTypist.StartsWith("touch_typist:"):
                    break;
                case var cheetah when cheetah.StartsWith("cheetah:"):
                    Cheetah(action, message);
                    break;
                default:
                    Error("bad_request");
                    break;
            }
        }

        /// <summary>The touch typist's rewrite of the trigger's range of the text (TouchTypistRules).</summary>
        private void TouchTypistTrigger(JObject message)
        {
            var scope = message["textScope"];
            var text = document.Text;
            var begin = Math.Max(0, Math.Min(ToInt(scope?["s"]), text.Length));
            var end = Math.Max(begin, Math.Min(ToInt(scope?["e"]), text.Length));
            Send(TouchTypistRules.Result(ToInt(message["id"]), ++touchTypistId, (string) message["correlationId"], text, begin, end));
        }

        /// <summary>The AI writing's messages, by the session's prompts used so far (CheetahRules).</summary>
        private void Cheetah(string action, JObject message)
        {
            var id = ToInt(message["id"]);
            switch (action)
            {
                case "cheetah:startSession":
                    Send(new JObject { ["action"] = "cheetah:usageInfo", ["id"] = id, ["usage"] = CheetahRules.Usage(cheetahPrompts) });
                    Send(CheetahRules.StartContext(id, document.Text, message["selectedRange"], cheetahPrompts));
                    break;
                case "cheetah:generate":
                    foreach (var reply in CheetahRules.Generate(message, document.Text, ref cheetahPrompts))
                        Send(reply);
                    break;
                case "cheetah:interrupt":
                case "cheetah:setVoice":
                case "cheetah:feedback":
                    break;
                default:
                    Send(CheetahRules.Error(id, "Unknown action " + action, cheetahPrompts));
                    break;
            }
        }

        private void Start(string id)
        {
            var cookies = Context.CookieCollection.Cast<WebSocketSharp.Net.Cookie>().Select(c => c.Value).ToList();
            if (cookies.Count == 0 || server.IsRefused(cookies))
            {
                Error("not_authorized");
                return;
            }
            sid = Guid.NewGuid().ToString("N");
            Reply("start", id, new JObject { ["sid"] = sid, ["userMuteCategories"] = new JArray() });
        }

        private void SubmitOt(string id, JObject message)
        {
            var rev = ToInt(message["rev"]);
            foreach (var op in (JArray) message["ops"] ?? new JArray())
            {
                var position = ToInt(op["pos"]);
                if (op["insert"] != null)
                {
                    document.Insert(position, (string) op["insert"]);
                    Shift(position, ((string) op["insert"]).Length);
                }
                else if (op["delete"] != null && !document.Delete(position, (string) op["delete"]))
                {
                    Error("bad_request");
                    return;
                }
                else if (op["delete"] != null)
                    Shift(position, -((string) op["delete"]).Length);
            }
            Reply("submit_ot", id, new JObject { ["rev"] = rev });
            Check(rev);
        }

        /// <summary>Moves the places of the open and the ignored alerts after an edit at <paramref name="position"/>, as the text moves.</summary>
        private void Shift(int position, int delta)
        {
            int Move(int x) => delta > 0 ? (x >= position ? x + delta : x) : (x >= position - delta ? x + delta : Math.Min(x, position));
            foreach (var finding in openAlerts.Values.Concat(ignoredAlerts.Values))
            {
                finding.Begin = Move(finding.Begin);
                finding.End = Move(finding.End);
            }
        }

        /// <summary>Sends the alerts of the text that are new, removes those that are gone, then the emotions and "finished".</summary>
        private void Check(int rev)
        {
            var findings = TextRules.RepeatedWords(document.Text)
                .Where(f => !mutedCategories.Contains(TextRules.RepeatedWordCategory) && !dictionary.Contains(f.Word))
                .ToList();
            foreach (var gone in openAlerts.Where(a => !findings.Any(f => f.Same(a.Value))).Select(a => a.Key).ToList())
            {
                openAlerts.Remove(gone);
                Send(new JObject { ["action"] = "remove", ["id"] = gone.ToString(), ["rev"] = rev, ["hint"] = "OK" });
            }
            foreach (var finding in findings)
            {
                if (openAlerts.Values.Concat(ignoredAlerts.Values).Any(a => a.Same(finding)))
                    continue;
                var alertId = openAlerts.Keys.Concat(ignoredAlerts.Keys).DefaultIfEmpty(0).Max() + 1;
                openAlerts[alertId] = finding;
                Send(TextRules.Alert(alertId, rev, finding));
            }
            Send(TextRules.Emotions(document.Text));
            var heatlines = DesktopRules.Heatlines(document.Text);
            Send(DesktopRules.Heatmap(rev, heatlineIds, heatlines));
            heatlineIds = heatlines.Select(h => h.Id).ToList();
            if (DesktopRules.ShowsTextCards(startMessage))
            {
                var card = DesktopRules.WordCountCard(rev, document.Text, cardShown);
                if (card != null)
                    Send(card);
                cardShown = card != null && (string) card["action"] != "sdui_remove";
            }
            Send(Finished(rev));
        }

        private JObject Finished(int rev) => new JObject
        {
            ["action"] = "finished",
            ["rev"] = rev,
            ["score"] = TextRules.Score(openAlerts.Count),
            ["outcomeScores"] = TextRules.OutcomeScores(openAlerts.Count),
            ["dialects"] = new JArray()
        };

        private void Feedback(string id, JObject message)
        {
            var type = (string) message["type"] ?? "";
            if (type == "MUTE" || type == "UNMUTE")
            {
                foreach (var category in (JArray) message["userMuteCategories"] ?? new JArray())
                {
                    if (type == "MUTE") mutedCategories.Add((string) category);
                    else mutedCategories.Remove((string) category);
                }
                RemoveAll(f => mutedCategories.Contains(TextRules.RepeatedWordCategory));
            }
            else if (int.TryParse((string) message["alertId"], out var alertId) && (type == "IGNORE" || type == "ACCEPTED" || type == "IGNORE_ALL"))
            {
                if (type != "ACCEPTED" && openAlerts.TryGetValue(alertId, out var ignored))
                    ignoredAlerts[alertId] = ignored;
                if (openAlerts.Remove(alertId))
                    Send(new JObject { ["action"] = "remove", ["id"] = alertId.ToString(), ["hint"] = type == "ACCEPTED" ? "OK" : "NOT_FIXED" });
            }
            Reply("feedback", id, new JObject { ["outcomeScores"] = TextRules.OutcomeScores(openAlerts.Count) });
        }

        private void AddToDictionary(string id, string word)
        {
            if (!string.IsNullOrEmpty(word))
            {
                dictionary.Add(word.Trim());
                RemoveAll(f => dictionary.Contains(f.Word));
            }
            Reply("add_to_dict", id, new JObject { ["outcomeScores"] = TextRules.OutcomeScores(openAlerts.Count) });
        }

        private void RemoveAll(Func<TextRules.Finding, bool> rule)
        {
            foreach (var alert in openAlerts.Where(a => rule(a.Value)).Select(a => a.Key).ToList())
            {
                openAlerts.Remove(alert);
                Send(new JObject { ["action"] = "remove", ["id"] = alert.ToString(), ["hint"] = "OK" });
            }
        }

        /// <summary>The meanings and synonyms (WordNet's) of the word at "begin".</summary>
        private void Synonyms(string id, int rev, int begin)
        {
            var word = TextRules.WordAt(document.Text, begin);
            var senses = word == null ? new List<WordNetThesaurus.Sense>() : server.Thesaurus.Senses(word);
            var meanings = new JArray(senses.Select(s => new JObject { ["meaning"] = s.Gloss, ["synonyms"] = new JArray(s.Synonyms) }));
            var pos = senses.Select(s => s.PartOfSpeech).FirstOrDefault() ?? "";
            Reply("synonyms", id, new JObject { ["rev"] = rev, ["synonyms"] = new JObject { ["meanings"] = meanings, ["pos"] = pos } });
        }

        private void Reply(string action, string id, JObject fields)
        {
            fields["action"] = action;
            fields["id"] = id;
            Send(fields);
        }

        /// <summary>An error answers the call that is waiting; it names no call.</summary>
        private void Error(string error) => Send(new JObject { ["action"] = "error", ["error"] = error });

        private void Send(JObject message) => Send(message.ToString(Formatting.None));

        private static int ToInt(JToken token) => token == null ? 0 : int.Parse(token.ToString());
    }
}
