using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using AddInApiServer;
using AuthServer;
using CheckingServer;
using Elvera.Api.CommonApi;
using Elvera.Api.Data;
using Elvera.Api.DoxApi;
using Elvera.Api.Interfaces;
using Elvera.Api.SessionManagement;
using Elvera.Api.SpellcheckingApi;
using Elvera.Api.SubscriptionApi;
using Elvera.Auth;
using Elvera.Auth.AuthApi;
using Elvera.Auth.DapiApi;
using Elvera.Auth.Interfaces;
using Elvera.Http;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Newtonsoft.Json.Linq;
using Xunit;
using Checking = CheckingServer.CheckingServer;

namespace Elvera.Tests.Api
{
    /// <summary>
    /// 018's checking session as the add-in builds it (AuthSession over 056's AuthClient, SpellcheckingApi,
    /// CapiSession over the websocket) against the checking, sign-in and add-in API stand-ins.
    /// </summary>
    public sealed class CheckingSessionTests : IDisposable
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(30);
        private readonly Checking checking = new Checking(Checking.FreePort());
        private readonly AuthHttpServer auth = new AuthHttpServer(AuthHttpServer.FreePort());
        private readonly ApiHttpServer api = new ApiHttpServer(ApiHttpServer.FreePort());
        private readonly ISpellcheckingApi spellcheckingApi;
        private readonly List<ISpellcheckingSession> sessions = new List<ISpellcheckingSession>();

        public CheckingSessionTests()
        {
            checking.Start();
            auth.Start();
            api.Start();
            const string origin = "https://addin.elvera.test";
            var authConfig = AuthApiConfig.CreateFromBaseUrl(auth.AuthUrl, origin, "officeAddin", "office-addin");
            var authClient = new AuthClient(authConfig, Http(authConfig.OriginHeader), "container-1");
            // The add-in's first session is anonymous; its auth session then starts from those details.
            var anonymous = ((IAuthApiClientEx) authClient).GetUserOrAnonymousEx(new AnonymousAuthDetails("", "", null, null)).Result;
            var details = ((AuthStatusInternal<AuthDetailsEx>.AuthLoggedIn) ((AuthResult<AuthStatusInternal<AuthDetailsEx>>.Success) anonymous).Item).Item.AuthDetails;
            var dapiConfig = DapiApiConfig.CreateFromBaseUrl(auth.DapiUrl, origin);
            var edCredential = new EdCredential("office_plugin", "word", "1.0.0");
            var authSession = new AuthSession(
                authClient,
                new DapiClient(dapiConfig, Http(dapiConfig.OriginHeader)),
                new SubscriptionClient(SubscriptionApiConfig.CreateFromBaseUrl(api.BaseUrl + "subscriptions", origin), Http(origin)),
                new DoxClient(DoxApiConfig.CreateFromBaseUrl(api.BaseUrl + "dox", origin), Http(origin)),
                AuthSessionCredentials.NewAuthDetails(details),
                edCredential,
                SavedUserExperimentalSettings.Empty);
            spellcheckingApi = new SpellcheckingApi(authSession, CapiConfig.CreateFromBaseUrl(checking.CapiUrl, origin), edCredential, "container-1", null);
        }

        public void Dispose()
        {
            foreach (var session in sessions)
                session.Dispose();
            checking.Dispose();
            auth.Dispose();
            api.Dispose();
        }

        private static IHttpClient Http(string origin) => IHttpClientEx.WithOriginHeader(new ApiHttpClient(), "1.0.0", "container-1", origin, null);

        private static T Run<T>(FSharpAsync<T> computation) => FSharpAsync.RunSynchronously(computation, null, null);

        private ISpellcheckingSession NewSession()
        {
            var toggles = new CheckingToggles(true, true, false, false, false, true, false, false);
            var session = spellcheckingApi.CreateApiModel(DocumentId.NewDocumentId("doc-" + sessions.Count), Genre.General).StartSpellcheckingSession(toggles);
            sessions.Add(session);
            return session;
        }

        /// <summary>Submits the edit that replaces oldText at position with newText; the revision's alerts once it is finished.</summary>
        private static (List<Alert> Alerts, Finished Finished) Submit(ISpellcheckingSession session, int position, string oldText, string newText)
        {
            SubmitResult result = Run(session.SubmitOT(new[] { CapiTextOperation.CreateReplacing(position, oldText, newText) }));
            Assert.True(result.Finished.Wait(Wait), "no finished");
            return (result.Alerts.ToEnumerable().ToList(), result.Finished.Result);
        }

        private JObject LastReceived(string action) => checking.ReceivedOf(action).Last();

        [Fact]
        public void AlertsComeForTheSubmittedTextAndFeedbackOnThemReachesTheServer()
        {
            var session = NewSession();
            var removed = new List<Removed>();
            using (session.UnboundMessages.AlertRemoved.Subscribe(removed.Add))
            {
                var first = Submit(session, 0, "", "It is the the end.");
                var alert = Assert.Single(first.Alerts);
                Assert.Equal("the the", alert.text);
                Assert.Equal(6, alert.begin.Value);
                Assert.Equal(new[] { "the" }, alert.replacements);
                Assert.Equal(90.0, first.Finished.OutcomeScores.Value.Correctness);
                Assert.Equal("start", (string) checking.Received.First()["action"]);

                FSharpOption<FeedbackAlertAck> accepted = Run(session.AlertAccepted(alert, "the"));
                Assert.Equal(100.0, accepted.Value.outcomeScores.Value.Correctness);
                Assert.Equal("ACCEPTED", (string) LastReceived("feedback")["type"]);
                Assert.Equal(alert.id, (string) LastReceived("feedback")["alertId"]);

                var second = Submit(session, 6, "the the", "the");
                Assert.Empty(second.Alerts);
                var third = Submit(session, 0, "", "A a ");
                var other = Assert.Single(third.Alerts);
                Assert.NotNull(Run(session.IgnoreAlert(other)));
                Assert.Equal("IGNORE", (string) LastReceived("feedback")["type"]);
                Assert.True(SpinWait.SpinUntil(() => removed.Any(r => r.id == other.id), Wait));

                Run(session.AddToDictionary(alert));
                Assert.Equal("the the", (string) LastReceived("add_to_dict")["word"]);
                Run(session.Mute(MuteType.Mute, MuteScope.Global, new[] { "RepeatedWord" }));
                Assert.Equal("MUTE", (string) LastReceived("feedback")["type"]);
                Assert.Equal("GLOBAL", (string) LastReceived("feedback")["userMuteScope"]);
                Assert.Equal(new[] { "RepeatedWord" }, LastReceived("feedback")["userMuteCategories"].Select(c => (string) c));
                Assert.Empty(Submit(session, 0, "", "so so ").Alerts);
            }
        }

        [Fact]
        public void ADeleteSplitOverThreeMessagesDeletesAtItsPlaceInEach()
        {
            var chunks = Helper.splitOT(2, new[] { CapiTextOperation.CreateReplacing(5, "abcde", "") });

            Assert.Equal(new[] { "5:ab", "5:cd", "5:e" }, chunks.Select(chunk =>
                string.Join(",", chunk.Cast<CapiTextTransformAction.Delete>().Select(d => $"{d.position}:{d.text}"))));
        }

        [Fact]
        public void SynonymsAndEmotionsComeBackThroughTheSession()
        {
            var session = NewSession();
            var emotions = session.UnboundMessages.Emotions.Replay();
            using (emotions.Connect())
            {
                const string text = "A quick answer! Is it right?";
                Submit(session, 0, "", text);
                var tones = emotions.FirstAsync().Wait();
                Assert.Equal(new[] { "excited", "curious" }, tones.emotions.Select(e => e.name));
                Assert.Equal(0.5, tones.emotions.Head.confidence);

                EnhancementResult synonyms = Run(session.Enhancement(text.IndexOf("quick", StringComparison.Ordinal)));
                Assert.Contains(synonyms.meanings, m => m.synonyms.Contains("speedy"));
                Assert.Equal(text.IndexOf("quick", StringComparison.Ordinal).ToString(), (string) LastReceived("synonyms")["begin"]);
            }
        }

        [Fact]
        public void AServerErrorOrARefusedTokenGivesTheErrorStateTheCodeNames()
        {
            var session = NewSession();
            Submit(session, 0, "", "Some text.");
            checking.FailNext("submit_ot", "internal_error");
            var error = Assert.ThrowsAny<Exception>(() => Run(session.SubmitOT(new[] { CapiTextOperation.CreateReplacing(10, "", " More.") })));
            Assert.Contains("Bad CAPI session: internal_error", error.ToString());
            var status = Assert.IsType<SessionStatus<CapiStartResult>.Active>(session.CapiSession.SessionStatus.Value);
            Assert.True(status.Item.IsDisconnected);

            // The checking service refuses the user's token: the new session cannot start.
            foreach (var token in checking.CookiesSeen)
                checking.RefuseToken(token);
            var refused = NewSession();
            Assert.ThrowsAny<Exception>(() => Run(refused.SubmitOT(new[] { CapiTextOperation.CreateReplacing(0, "", "Text.") })));
            var refusedStatus = Assert.IsType<SessionStatus<CapiStartResult>.Active>(refused.CapiSession.SessionStatus.Value);
            Assert.True(refusedStatus.Item.IsStartError);
        }
    }
}
