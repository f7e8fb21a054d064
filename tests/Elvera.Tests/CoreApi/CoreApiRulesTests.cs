using System.Collections.Generic;
using System.Linq;
using Elvera.Common.Parallel.Tasks;
using Elvera.Services.CoreApi.CheckingService;
using Elvera.Services.CoreApi.Models;
using Elvera.Services.CoreApi.Session;
using Elvera.Services.CoreApi.Session.Dlp;
using Elvera.Services.CoreApi.Messages;
using Elvera.Services.CoreApi.Utils;
using Elvera.Services.IxtaVia.Models;
using Xunit;

namespace Elvera.Tests.CoreApi
{
    /// <summary>
    /// The rules under the checking session: how open alerts follow edits, how alerts made for an
    /// older revision are moved, how the batching session groups updates, how DLP masks the text.
    /// </summary>
    public class CoreApiRulesTests
    {
        private static Alert MakeAlert(string id, int begin, int end, bool updatable) => AlertJson.Read<Alert>(
            $"{{\"id\":\"{id}\",\"rev\":0,\"begin\":{begin},\"end\":{end},\"highlightBegin\":{begin},\"highlightEnd\":{end}," +
            $"\"updatable\":{(updatable ? "true" : "false")},\"transformJson\":{{\"context\":{{\"s\":{begin},\"e\":{end}}},\"highlights\":[{{\"s\":0,\"e\":{end - begin}}}]}}}}");

        [Fact]
        public void AnEditShiftsDropsOrGrowsTheOpenAlerts()
        {
            var text = "I saw teh cat and teh dogg.";
            var alerts = new List<Alert> { MakeAlert("a", 6, 9, false), MakeAlert("b", 18, 21, false), MakeAlert("c", 22, 26, true) };

            // Text typed before every alert moves them all, ranges and transform context alike.
            var moved = AlertUpdateUtils.UpdateAlertList(alerts, TextDiffUtils.CalculateCapiTextDiff(text, "Then " + text));
            Assert.Equal(new[] { "a", "b", "c" }, moved.Updated.Keys.OrderBy(k => k));
            Assert.Equal((11, 14, 11), (alerts[0].Begin.Value, alerts[0].End.Value, alerts[0].Transform.Value.Context.Start));

            // An edit inside an alert that cannot follow edits drops it; the others keep their place.
            var dropped = AlertUpdateUtils.UpdateAlertList(alerts, TextDiffUtils.CalculateCapiTextDiff("Then " + text, "Then I saw teh cat and th dogg."));
            Assert.Equal(new[] { "b" }, dropped.Removed);
            Assert.Equal(new[] { "c" }, dropped.Updated.Keys);
            Assert.Equal(new[] { "a", "c" }, alerts.Select(a => a.Id));

            // An updatable alert with one highlight grows over text typed inside it.
            AlertUpdateUtils.UpdateAlertList(alerts, TextDiffUtils.CalculateCapiTextDiff("Then I saw teh cat and th dogg.", "Then I saw teh cat and th doxgg."));
            var grown = alerts[1];
            Assert.Equal((26, 31, 26, 31), (grown.Begin.Value, grown.End.Value, grown.HighlightBegin.Value, grown.HighlightEnd.Value));
        }

        private static (CapiSession session, ScriptedConnection connection, RecordingListener listener) StartedSession(ScriptedConnectionProvider provider)
        {
            var session = new CapiSession(null, new TestCapiSettings(), new CountingMetricTracker(), new System.Net.CookieContainer(), new TaskRunner(), provider);
            var listener = new RecordingListener();
            session.Listener = listener;
            var started = session.Start();
            var connection = provider.Connections.Last();
            connection.RaiseOpened();
            connection.Receive("{\"action\":\"start\",\"id\":1,\"sid\":\"s1\"}");
            return (session, connection, listener);
        }

        [Fact]
        public void AnAlertForAnOlderRevisionIsMovedOverTheEditsSinceAndOnlyTheLatestFinishCounts()
        {
            var (session, connection, listener) = StartedSession(new ScriptedConnectionProvider());
            session.Update("teh cat");
            session.Update("A teh cat");
            Assert.Equal(new[] { 0, 1 }, connection.Sent.Skip(1).Select(m => (int)m["rev"]));
            Assert.Equal("{\"insert\":\"A \",\"pos\":0}", connection.Sent[2]["ops"][0].ToString(Newtonsoft.Json.Formatting.None));

            connection.Receive("{\"action\":\"alert\",\"id\":\"7\",\"rev\":0,\"begin\":0,\"end\":3,\"highlightBegin\":0,\"highlightEnd\":3,\"pname\":\"Spelling\"}");
            var alert = listener.AlertUpdates.Single().Added["7"];
            Assert.Equal((2, 5), (alert.Begin.Value, alert.End.Value));

            // An alert for a revision the queue no longer holds is dropped.
            connection.Receive("{\"action\":\"alert\",\"id\":\"8\",\"rev\":5,\"begin\":0,\"end\":1}");
            Assert.Single(listener.AlertUpdates);

            connection.Receive("{\"action\":\"finished\",\"rev\":0}");
            Assert.DoesNotContain("finished", listener.Calls);
            connection.Receive("{\"action\":\"finished\",\"rev\":1}");
            Assert.Contains("finished", listener.Calls);
        }

        [Fact]
        public void ADroppedConnectionResumesWithTheWholeTextAsRevisionZeroAndNoAlerts()
        {
            var provider = new ScriptedConnectionProvider();
            var (session, connection, listener) = StartedSession(provider);
            session.Update("teh cat");
            connection.Receive("{\"action\":\"alert\",\"id\":\"7\",\"rev\":0,\"begin\":0,\"end\":3}");

            provider.Created.Reset();
            connection.Drop();
            Assert.True(provider.Created.WaitOne(10000));
            var second = provider.Connections.Last();
            second.RaiseOpened();
            second.Receive("{\"action\":\"start\",\"id\":1,\"sid\":\"s2\"}");

            Assert.Equal(new[] { "Reconnecting", "Resumed", "reset" }, listener.Calls.SkipWhile(c => c != "Reconnecting").Take(3));
            Assert.Equal("s2", session.SessionUuid);
            var resubmit = second.Sent.Last();
            Assert.Equal((0, "teh cat"), ((int)resubmit["rev"], (string)resubmit["ops"][0]["insert"]));
            // The old connection's late messages no longer reach the session.
            connection.Receive("{\"action\":\"alert\",\"id\":\"9\",\"rev\":0,\"begin\":0,\"end\":3}");
            Assert.Single(listener.AlertUpdates);
        }

        [Fact]
        public void SnippetFeedbackHasAServiceAgainOnceADroppedConnectionResumes()
        {
            var provider = new ScriptedConnectionProvider();
            var session = new CapiSession(null, new TestCapiSettings(), new CountingMetricTracker(), new System.Net.CookieContainer(), new TaskRunner(), provider);
            var snippets = new SnippetServiceProvider();
            snippets.RegisterCapiSession(session);
            session.Start();
            var connection = provider.Connections.Last();
            connection.RaiseOpened();
            connection.Receive("{\"action\":\"start\",\"id\":1,\"sid\":\"s1\"}");
            Assert.True(snippets.FeedbackService.IsSome);

            provider.Created.Reset();
            connection.Drop();
            Assert.True(provider.Created.WaitOne(10000));
            Assert.True(snippets.FeedbackService.IsNone);
            var second = provider.Connections.Last();
            second.RaiseOpened();
            second.Receive("{\"action\":\"start\",\"id\":1,\"sid\":\"s2\"}");
            Assert.True(snippets.FeedbackService.IsSome);
            snippets.Dispose();
        }

        [Fact]
        public void BatchingGroupsAlertsAndHandsPendingOnesToTheNextUpdate()
        {
            var provider = new ScriptedConnectionProvider();
            var (session, connection, _) = StartedSession(provider);
            var listener = new RecordingListener();
            var batching = new CapiSessionWithBatching(session) { Listener = listener };
            batching.Update("teh cat and teh dog");

            connection.Receive("{\"action\":\"alert\",\"id\":\"1\",\"rev\":0,\"begin\":0,\"end\":3}");
            connection.Receive("{\"action\":\"alert\",\"id\":\"2\",\"rev\":0,\"begin\":12,\"end\":15}");
            // The finish flushes what is pending first, as one batch.
            connection.Receive("{\"action\":\"finished\",\"rev\":0}");
            Assert.Equal(new[] { "started", "alerts", "finished" }, listener.Calls);
            Assert.Equal(new[] { "1", "2" }, listener.AlertUpdates.Single().Added.Keys.OrderBy(k => k));

            // Updates still pending when the text changes come back with that change instead.
            connection.Receive("{\"action\":\"remove\",\"id\":\"1\"}");
            var (updates, operations) = batching.Update("the cat and teh dog");
            Assert.Contains("1", updates.Removed);
            Assert.NotEmpty(operations);
            // The update took them: the next batch holds only what came after it.
            listener.AlertsUpdated.Reset();
            connection.Receive("{\"action\":\"remove\",\"id\":\"2\"}");
            Assert.True(listener.AlertsUpdated.Wait(10000));
            Assert.Equal(new[] { "2" }, listener.AlertUpdates.Last().Removed);
            Assert.Equal(2, listener.AlertUpdates.Count);
            batching.Dispose();
        }

        [Fact]
        public void DlpMasksMatchesInPlaceAndTheWrapperSendsOnlyMaskedText()
        {
            var configuration = new DlpConfiguration
            {
                Patterns =
                {
                    ["email"] = new DlpPattern { Regex = @"\w+@\w+\.\w+", Priority = 2 },
                    ["account"] = new DlpPattern { Regex = @"\d{6}", Prefixes = new[] { "acct ", "no " }, Priority = 1 },
                },
            };
            var sanitizer = new DataSanitizer(configuration);
            // A prefix is part of the match; digits without one stay.
            Assert.Equal("mail ******** or *********** not 123456", sanitizer.Sanitize("mail ab@cd.io or acct 123456 not 123456"));

            var inner = new ScriptedConnection();
            var wrapper = new SanitizedCapiConnectionWrapper(inner, sanitizer);
            wrapper.Send(new SubmitOtMessage { Rev = 0, Operations = TextDiffUtils.CalculateCapiTextDiff("", "write to ab@cd") });
            // The address becomes whole one edit later: the edit sent turns the sent text into the masked one.
            wrapper.Send(new SubmitOtMessage { Rev = 1, Operations = TextDiffUtils.CalculateCapiTextDiff("write to ab@cd", "write to ab@cd.io") });
            var sentText = "";
            foreach (var message in inner.Sent)
            {
                foreach (var op in message["ops"])
                {
                    var pos = (int)op["pos"];
                    sentText = op["insert"] != null ? sentText.Insert(pos, (string)op["insert"]) : sentText.Remove(pos, ((string)op["delete"]).Length);
                }
            }

            Assert.Equal("write to ********", sentText);
            wrapper.Send(new GetSnippetsMessage());
            Assert.Equal("get_snippets_list", (string)inner.Sent.Last()["action"]);
        }
    }
}
