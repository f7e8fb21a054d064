using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using AddInApiServer;
using AuthServer;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.ToneDetector;
using Elvera.AddIn.Model.ToneDetector;
using Elvera.AddIn.UI.UtilsUI;
using Elvera.AddIn.UI.ViewModel;
using Elvera.Api.CommonApi;
using Elvera.Api.Data;
using Elvera.Api.Interfaces;
using Elvera.Api.SpellcheckingApi;
using Elvera.Batteries;
using LanguageExt;
using Microsoft.FSharp.Control;
using Moq;
using Xunit;
using Checking = CheckingServer.CheckingServer;

namespace Elvera.Tests.AddInUI
{
    /// <summary>
    /// The tone detector window's thumbs: a tone's view model hands the user's feedback to the
    /// document's tone detector (050), which sends it on the document's checking session.
    /// </summary>
    public sealed class ToneFeedbackTests : IDisposable
    {
        private readonly Checking checking = new Checking(Checking.FreePort());
        private readonly AuthHttpServer auth = new AuthHttpServer(AuthHttpServer.FreePort());
        private readonly ApiHttpServer api = new ApiHttpServer(ApiHttpServer.FreePort());

        public ToneFeedbackTests()
        {
            checking.Start();
            auth.Start();
            api.Start();
        }

        public void Dispose()
        {
            checking.Dispose();
            auth.Dispose();
            api.Dispose();
        }

        [Fact]
        public void ALikedToneReachesTheCheckingServerOnceAndLocksTheThumbs()
        {
            using (var session = Session())
            {
                FSharpAsync.RunSynchronously(session.SubmitOT(new[] { CapiTextOperation.CreateReplacing(0, "", "What a wonderful day.") }), null, null)
                    .Finished.Wait(TimeSpan.FromSeconds(30));
                var checker = Mock.Of<IXChecker>(c => c.SpellcheckingSession == new ObservableProperty<ISpellcheckingSession>(session, true));
                var toneDetector = new ToneDetector(checker);
                var emotion = new Mock<IEmotion>();
                emotion.SetupGet(e => e.Name).Returns("Joyful");
                emotion.SetupGet(e => e.Emoji).Returns("\U0001F600");
                emotion.SetupProperty(e => e.UserFeedback, Option<EmotionFeedback>.None);
                var settings = Mock.Of<IAppSettings>(s => s.EmotionIconsUrl == new Uri("https://emoji.elvera.example/"));

                var tone = new ToneDetectorEmotionStateViewModel(new EmotionUrlBuilder(settings),
                    new Mock<IDocumentSpecificTrackingClient> { DefaultValue = DefaultValue.Mock }.Object, emotion.Object, toneDetector.SendEmotionFeedback, false);
                Assert.True(tone.IsVoteButtonEnabled);
                tone.FeedbackCommand.Execute(EmotionFeedback.Like).ToTask().Wait();

                Assert.True(SpinWait.SpinUntil(() => checking.ReceivedOf("feedback").Any(), TimeSpan.FromSeconds(30)), "no feedback reached the server");
                var feedback = checking.ReceivedOf("feedback").Single();
                Assert.Equal("EMOTION_LIKE", (string)feedback["type"]);
                Assert.Equal("Joyful", (string)feedback["emotion"]);
                Assert.True(tone.IsUpVoteChecked);
                Assert.False(tone.IsDownVoteChecked);
                Assert.False(tone.IsVoteButtonEnabled);

                // A second vote for the same tone is not sent again.
                toneDetector.SendEmotionFeedback(emotion.Object, EmotionFeedback.Dislike);
                Thread.Sleep(200);
                Assert.Single(checking.ReceivedOf("feedback"));
            }
        }

        /// <summary>The document's checking session, as the add-in opens it: anonymous at the sign-in stand-in, at the checking stand-in.</summary>
        private ISpellcheckingSession Session()
        {
            var edCredential = AddInSession.EdCredential;
            var authSession = AddInSession.Open(auth, api);
            ISpellcheckingApi spellcheckingApi = new SpellcheckingApi(authSession, CapiConfig.CreateFromBaseUrl(checking.CapiUrl, AddInSession.Origin), edCredential, "container-1", null);
            var toggles = new CheckingToggles(true, true, false, false, false, true, false, false);
            return spellcheckingApi.CreateApiModel(DocumentId.NewDocumentId("doc-1"), Genre.General).StartSpellcheckingSession(toggles);
        }
    }
}
