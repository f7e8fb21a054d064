using System;
using System.Threading.Tasks;
using Elvera.Desktop.Main.Controllers.InProductOnboarding;
using Elvera.UI.Classic.Cheetah.InProductOnboarding;
using Xunit;

namespace Elvera.Tests.DesktopMain
{
    /// <summary>
    /// The AI writing tips' progress, kept in the user's data API property that the user's clients
    /// share. InProductOnboardingController cannot load under Mono (its ShowStep takes a WPF
    /// element), so its steps are followed here through the state and the user's properties as the
    /// controller reads, marks, merges and saves them.
    /// </summary>
    public class InProductOnboardingTests : IDisposable
    {
        private const string Property = "cheetah:onboardingState:llamaWin";
        private readonly DesktopAppHost _host = new DesktopAppHost();

        public void Dispose() => _host.Dispose();

        private static string Stored(string completed, string seen) =>
            Uri.EscapeDataString("{\"completed\":[" + completed + "],\"lastSeen\":[" + seen + "]}");

        [Fact]
        public async Task StepsDoneHereAndOnOtherClientsAddUpInTheUsersProperty()
        {
            // The user's properties as the composition makes them and fetches them at its start,
            // over the anonymous session that the start opened at the stand-in.
            await _host.StartAsync();
            var properties = _host.App.DapiProperties;
            var session = _host.Auth.Store.Find(_host.Settings.UserAccountCredentials.AuthToken);
            Assert.NotNull(session);
            var account = session.Account;
            Assert.True(account.Anonymous);
            Assert.True((await properties.FetchPropertyAsync(Property)).IsNone);
            Assert.True(properties.GetElapsedTimeSinceLastFetch(Property).IsNone);

            // Another client of the user showed the first tip; the app reads it at its start.
            account.Props[Property] = Stored("\"initial|llamaWeb\"", "\"initial|llamaWeb|1700000000\"");
            await properties.FetchAllAsync();
            var state = CheetahOnboardingState.FromDapiState(properties.GetPropertyByKey(Property).IfNone(""));
            Assert.True(state.IsStepCompleted(InProductOnboardingStep.ElveraGoInitial));
            Assert.False(state.IsStepSeen(InProductOnboardingStep.ElveraGoPrompts));

            // The prompts tip shows here while the other client shows the review tip.
            state.MarkStepSeen(InProductOnboardingStep.ElveraGoPrompts);
            state.MarkStepCompleted(InProductOnboardingStep.ElveraGoPrompts);
            account.Props[Property] = Stored("\"initial|llamaWeb\",\"review|llamaWeb\"", "");
            (await properties.FetchPropertyAsync(Property)).Map(CheetahOnboardingState.FromDapiState).Iter(state.MergeWith);
            await properties.SetPropertyAsync(Property, state.ToDapiState());

            var saved = CheetahOnboardingState.FromDapiState(account.Props[Property]);
            Assert.True(saved.IsStepCompleted(InProductOnboardingStep.ElveraGoInitial));
            Assert.True(saved.IsStepCompleted(InProductOnboardingStep.ElveraGoPrompts));
            Assert.True(saved.IsStepCompleted(InProductOnboardingStep.ElveraGoReview));
            Assert.False(saved.IsStepSeen(InProductOnboardingStep.ElveraGoRewrite));
            Assert.Equal(account.Props[Property], properties.GetPropertyByKey(Property).IfNone(""));
            Assert.True(properties.GetElapsedTimeSinceLastFetch(Property).Exists(elapsed => elapsed < TimeSpan.FromSeconds(60)));
        }

        [Fact]
        public void ProgressMergesSurvivesItsStoredFormAndAnUnreadableValueCountsAsDone()
        {
            var local = CheetahOnboardingState.FromDapiState(Stored("\"initial|llamaWin\"", "\"initial|llamaWin|100\""));
            local.MarkStepSeen(InProductOnboardingStep.ElveraGoPrompts);
            local.MergeWith(CheetahOnboardingState.FromDapiState(Stored("\"review|llamaWeb\"", "\"initial|llamaWeb|200\",\"rewrite|llamaWeb|50\"")));

            var stored = CheetahOnboardingState.FromDapiState(local.ToDapiState());
            Assert.True(stored.IsStepCompleted(InProductOnboardingStep.ElveraGoInitial));
            Assert.True(stored.IsStepCompleted(InProductOnboardingStep.ElveraGoReview));
            Assert.False(stored.IsStepCompleted(InProductOnboardingStep.ElveraGoPrompts));
            Assert.True(stored.IsStepSeen(InProductOnboardingStep.ElveraGoPrompts));
            Assert.True(stored.IsStepSeen(InProductOnboardingStep.ElveraGoRewrite));
            // The later of the two sightings stays.
            var initialSeen = stored.GetElapsedTimeSinceLastSeen(InProductOnboardingStep.ElveraGoInitial).IfNone(TimeSpan.Zero);
            Assert.InRange((DateTimeOffset.UtcNow - DateTimeOffset.FromUnixTimeSeconds(200) - initialSeen).Duration(), TimeSpan.Zero, TimeSpan.FromMinutes(1));

            Assert.False(CheetahOnboardingState.FromDapiState("<empty>").IsStepSeen(InProductOnboardingStep.ElveraGoInitial));
            var unreadable = CheetahOnboardingState.FromDapiState("{not json");
            Assert.True(unreadable.IsStepCompleted(InProductOnboardingStep.ElveraGoRewrite));
            Assert.False(unreadable.IsStepSeen(InProductOnboardingStep.KhInElveraGo));
        }

        [Fact]
        public void TheGoTipAnotherClientStoredUnderItsCodeIsReadAndWrittenBackUnderThatCode()
        {
            var state = CheetahOnboardingState.FromDapiState(Stored("\"khInGgo|llamaWeb\"", "\"khInGgo|llamaWeb|100\""));
            Assert.True(state.IsStepCompleted(InProductOnboardingStep.KhInElveraGo));
            Assert.False(state.IsStepCompleted(InProductOnboardingStep.ElveraGoInitial));
            Assert.Contains("\"khInGgo|", Uri.UnescapeDataString(state.ToDapiState()));
        }
    }
}
