using System;
using System.Linq;
using System.Net;
using System.Threading;
using Elvera.Common.Parallel.Tasks;
using Elvera.Services.CoreApi.Messages.Feedback;
using Elvera.Services.CoreApi.Models;
using Elvera.Services.CoreApi.Session;
using Elvera.Services.IxtaVia.Models;
using Xunit;

namespace Elvera.Tests.CoreApi
{
    /// <summary>The desktop's checking session against the local checking server.</summary>
    public class CheckingSessionTests
    {
        private static void WaitFor(Func<bool> condition)
        {
            var deadline = DateTime.UtcNow.AddSeconds(20);
            while (!condition() && DateTime.UtcNow < deadline)
                Thread.Sleep(20);
            Assert.True(condition());
        }

        [Fact]
        public void TextInAlertsBatchedOutEditsMoveThemFeedbackReachesTheServerAndDlpMasksWhatIsSent()
        {
            using var server = new CheckingServer.CheckingServer(CheckingServer.CheckingServer.FreePort());
            server.Start();
            var settings = new TestCapiSettings
            {
                CapiUrl = new Uri(server.CapiUrl),
                DlpEnabled = true,
                DlpConfiguration = new DlpConfiguration { Patterns = { ["email"] = new DlpPattern { Regex = @"\w+@\w+\.\w+" } } },
            };
            var cookies = new CookieContainer();
            cookies.Add(new Uri("http://127.0.0.1:" + server.Port), new Cookie("grauth", "signed-in"));
            var listener = new RecordingListener();
            var cards = 0;
            using var session = new CapiSessionWithBatching(new CapiSession(null, settings, new CountingMetricTracker(), cookies, new TaskRunner(), new CapiConnectionProvider()))
            {
                Listener = listener,
            };
            var heatlines = 0;
            session.SduiAddReceived += card => Interlocked.Increment(ref cards);
            session.HeatlinesUpdated += updates => Interlocked.Add(ref heatlines, updates.Added.Count);
            session.Start().GetAwaiter().GetResult();

            session.Update("Write to ab@cd.io about the the plan and and more.");
            Assert.True(listener.Finished.Wait(20000));
            Assert.Equal("Write to ******** about the the plan and and more.", (string)server.ReceivedOf("submit_ot").Single()["ops"][0]["insert"]);
            var alerts = listener.AlertUpdates.SelectMany(u => u.Added.Values).OrderBy(a => a.Begin).ToList();
            Assert.Equal(new[] { "the the", "and and" }, alerts.Select(a => a.Text));
            // The server's additions for the desktop come through too: tone, card, heatlines.
            Assert.Equal("neutral", listener.Emotions.Last().Emotions.Single().Name);
            Assert.Equal((1, 1), (cards, heatlines));

            var (updates, _) = session.Update("Now: Write to ab@cd.io about the the plan and and more.");
            Assert.Equal(alerts.Select(a => a.Begin + 5), updates.Updated.Values.OrderBy(a => a.Begin).Select(a => a.Begin));

            session.AcceptAlert(alerts[0].Id, new AcceptAlertAlternative(0));
            session.DismissAlert(alerts[1].Id);
            WaitFor(() => server.ReceivedOf("feedback").Count == 2);
            var feedback = server.ReceivedOf("feedback");
            Assert.Equal(new[] { ("ACCEPTED", alerts[0].Id), ("IGNORE", alerts[1].Id) }, feedback.Select(f => ((string)f["type"], (string)f["alertId"])));

            session.RequestSnippets();
            WaitFor(() => listener.Snippets.Count == 1);
            Assert.Equal("Now", listener.Snippets[0].Snippets.Single().Name);
        }
    }
}
