using System;
using System.Collections.Generic;
using Elvera.Common.Batteries.Events;
using Elvera.Common.Parallel.Tasks;
using Elvera.Desktop.Core;
using Elvera.Desktop.Core.Onboarding;
using Elvera.Desktop.Services.AppIdentity;
using Elvera.Desktop.Services.CallbackPages;
using Elvera.Desktop.UI.Onboarding;
using Elvera.Desktop.UI.Onboarding.Controller;
using Elvera.Desktop.UI.Onboarding.ViewModels;
using Elvera.Desktop.UI.Onboarding.WebOnboarding;
using Elvera.Desktop.UI.Onboarding.WebOnboarding.Interfaces;
using Elvera.Services.Auth.Data;
using Elvera.Services.Premium;
using Elvera.Services.Premium.ShowUpgradeCardStrategies;
using Elvera.Utils;
using LanguageExt;
using Xunit;

namespace Elvera.Tests.UI.Onboarding
{
    public class OnboardingTests
    {
        private static readonly UserInfo SignedInUser = new UserInfo("user-1", "user@example.com", false, false, false);

        private readonly FakeAuthManager _auth = new FakeAuthManager();
        private readonly RecordingGnarClient _gnar = new RecordingGnarClient();
        private readonly OnboardingHost _host = new OnboardingHost();
        private readonly FeatureSwitches _features = new FeatureSwitches { IsOnboardingSurveyExperimentEnabled = true };
        private readonly PremiumController _premium = new PremiumController(new ShowUpgradeCardBasicStrategy());
        private readonly WebOnboardingCommunicator _channel = new WebOnboardingCommunicator();

        private object Page => _host.Native.OnboardingContent;

        [Fact]
        public void SignedInUserWalksFromWelcomeThroughTheSurveyToTheEnd()
        {
            Start();
            Assert.IsType<ElevateYourWritingViewModel>(Page);

            _auth.Identify(SignedInUser, AuthIntent.LogIn);
            var role = Assert.IsType<PersonalizeSurveyRoleViewModel>(Page);
            Answer(role.SelectOptionCommand, role.NextCommand, "work");

            var goals = Assert.IsType<PersonalizeSurveyGoalsViewModel>(Page);
            Assert.Contains(goals.Options, option => option.Title == "Better connect with clients and colleagues");
            Answer(goals.SelectOptionCommand, goals.NextCommand, "Conciseness", "Efficiency");

            var plans = Assert.IsType<PersonalizedPlansViewModel>(Page);
            Assert.Equal("BEST FOR WRITING AT WORK", plans.PremiumTraitsBadge);
            plans.NextCommand.Execute(null);

            var end = Assert.IsType<ThatsItViewModel>(Page);
            end.StartElveraCommand.Execute(null);
            end.NextCommand.Execute(null);

            Assert.Same(end, Page);
            Assert.Equal(new[] { "ShowNative", "Hide", "Finished Native" }, _host.Calls);
            Assert.Equal(new[] { "Save role=work" }, _auth.Calls);
            Assert.Equal(new[]
            {
                "onboardingAttempt{\"onboardingType\":\"Native\"}",
                "onboardingWelcome{}",
                "onboardingPersonalizationSurveyRoleShow{}",
                "onboardingPersonalizationSurveyContinueClick{\"answers\":\"work\",\"questionKey\":\"Role\"}",
                "onboardingPersonalizationSurveyConcernsShow{\"role\":\"Other\"}",
                "onboardingPersonalizationSurveyContinueClick{\"answers\":\"Conciseness, Efficiency\",\"questionKey\":\"WritingConcerns\"}",
                "onboardingPersonalizationSurveyComplete{\"concerns\":\"Conciseness, Efficiency\",\"role\":\"Work\"}",
                "onboardingPersonalizedUpgradeShow{\"role\":\"Other\"}",
                "onboardingAllSet{}",
                "startUsingElvera{}",
            }, _gnar.Events);
        }

        [Fact]
        public void WithoutSignInTheTutorialsAndThePremiumPageLeadToTheEnd()
        {
            Start();
            Next();
            Assert.IsType<RealTimeSuggestionsViewModel>(Page);
            Next();
            Assert.IsType<GoBeyondGrammarViewModel>(Page);
            Next();

            // An upgrade that leaves the user free keeps the page; a finished one moves on.
            var premium = Assert.IsType<PremiumUpgradeViewModel>(Page);
            premium.UpgradeCommand.Execute(null);
            Assert.Same(premium, Page);
            _premium.SetPremium(true);
            premium.UpgradeCommand.Execute(null);

            Assert.IsType<ThatsItViewModel>(Page).FinishCommand.Execute(null);

            Assert.Equal(new[] { "ShowNative", "Hide", "Finished Native" }, _host.Calls);
            Assert.Contains("onboardingClose{\"page\":\"AllSet\"}", _gnar.Events);
        }

        [Fact]
        public void RolePageWantsAChoiceAndSkippingLeadsToThePlansForNoRole()
        {
            Start();
            _auth.Identify(SignedInUser, AuthIntent.LogIn);

            var role = Assert.IsType<PersonalizeSurveyRoleViewModel>(Page);
            role.NextCommand.Execute(null);
            Assert.False(role.IsValid);
            Assert.Same(role, Page);

            role.SkipPersonalizationCommand.Execute(null);
            Assert.Equal("BEST FOR EMAILS, MESSAGES, AND BLOGS", Assert.IsType<PersonalizedPlansViewModel>(Page).PremiumTraitsBadge);
            Assert.Empty(_auth.Calls);
            Assert.Contains("onboardingPersonalizationSurveySkipClick{}", _gnar.Events);
        }

        [Fact]
        public void GoalsPageTakesOneToThreeAnswers()
        {
            Start();
            _auth.Identify(SignedInUser, AuthIntent.LogIn);
            var role = Assert.IsType<PersonalizeSurveyRoleViewModel>(Page);
            Answer(role.SelectOptionCommand, role.NextCommand, "school");

            var goals = Assert.IsType<PersonalizeSurveyGoalsViewModel>(Page);
            goals.NextCommand.Execute(null);
            Assert.Equal("Please make a selection to continue.", goals.ErrorMessage);

            Answer(goals.SelectOptionCommand, goals.NextCommand, "Confident", "Compelling", "ImproveGrades", "Plagiarism");
            Assert.False(goals.IsValid);
            Assert.Equal("Please select no more than 3 options.", goals.ErrorMessage);
            Assert.Same(goals, Page);

            goals.SelectOptionCommand.Execute(Tuple.Create("Plagiarism", false));
            goals.NextCommand.Execute(null);
            Assert.Equal("BEST FOR STUDENTS", Assert.IsType<PersonalizedPlansViewModel>(Page).PremiumTraitsBadge);
        }

        [Fact]
        public void WebPageIsStartedWhenReadyAndItsFinishCanStartTheUpgrade()
        {
            _features.IsWebOnboardingEnabled = true;
            var toPage = new List<string>();
            var web = (IWebToNetCommunicator)_channel;
            web.Receive += toPage.Add;
            var upgrades = new UpgradeListener();
            _premium.Listeners.SubscribeWithToken(upgrades);

            Start();
            web.Send("{\"type\":\"ready\",\"version\":\"1.4\"}");
            var start = Assert.Single(toPage);
            Assert.Contains("\"type\":\"start\"", start);
            Assert.Contains("\"id\":\"anonymous-1\"", start);
            Assert.Contains("\"containerId\":\"container-1\"", start);

            web.Send("{\"type\":\"finish\",\"nextFlowType\":\"premiumUpgrade\"}");
            Assert.Equal(new[] { "ShowWeb", "Hide" }, _host.Calls);
            Assert.Equal(new[] { false }, upgrades.Results);
        }

        [Fact]
        public void WebPageMessagesWithoutAHandlerAreIgnored()
        {
            _features.IsWebOnboardingEnabled = true;
            Start();
            var web = (IWebToNetCommunicator)_channel;
            web.Send("{\"type\":\"ready\",\"version\":\"1.4\"}");

            web.Send("{\"type\":\"logTreatment\",\"experimentName\":\"exp-a\"}");
            web.Send("{\"type\":\"finish\"}");

            Assert.Equal(new[] { "ShowWeb", "Hide", "Finished Web" }, _host.Calls);
        }

        [Fact]
        public void WebPageOfAnotherProtocolVersionFallsBackToTheNativePages()
        {
            _features.IsWebOnboardingEnabled = true;
            Start();

            ((IWebToNetCommunicator)_channel).Send("{\"type\":\"ready\",\"version\":\"2.0\"}");

            Assert.Equal(new[] { "ShowWeb", "ShowNative" }, _host.Calls);
            Assert.IsType<ElevateYourWritingViewModel>(Page);
        }

        private void Start() =>
            new OnboardingController(new InlineDispatcher(), _auth, _host, _gnar.Tracker(), _premium, _host, _host,
                new WebOnboardingOperations(_channel), new WebHelper(), _host, _host, _features, new TaskRunner()).OnStart();

        private void Next() => ((PageOnboardingViewModel)Page).NextCommand.Execute(null);

        private static void Answer(System.Windows.Input.ICommand select, System.Windows.Input.ICommand next, params string[] keys)
        {
            foreach (var key in keys)
            {
                select.Execute(Tuple.Create(key, true));
            }

            next.Execute(null);
        }

        private sealed class UpgradeListener : IPremiumControllerListener
        {
            public List<bool> Results { get; } = new List<bool>();

            public void OnPremiumUpgradeFinished(bool isPremium) => Results.Add(isPremium);
        }

        /// <summary>
        /// The app around the onboarding: its windows, settings, identity and finish pages, each
        /// call kept in order.
        /// </summary>
        private sealed class OnboardingHost : IOnboardingPresenter, IOnboardingSettingsProvider, ICoreSettingsProvider,
            IAppIdentityProvider, ICallbackPagesService
        {
            public List<string> Calls { get; } = new List<string>();

            public OnboardingViewModel Native { get; private set; }

            public event Event WebOnboardingInitializationError;

            public event Event<Option<Location<double>>> LocationChanged;

            public event Event Hiding;

            public Option<Location<double>> CurrentLocation => Option<Location<double>>.None;

            public bool IsOnboardingVisible => Calls.Count > 0;

            public void ShowWebOnboarding() => Calls.Add("ShowWeb");

            public void ActivateWebOnboarding() => Calls.Add("ActivateWeb");

            public void ShowNativeOnboarding(OnboardingViewModel nativeOnboardingViewModel)
            {
                Native = nativeOnboardingViewModel;
                Calls.Add("ShowNative");
            }

            public void Hide() => Calls.Add("Hide");

            public Uri WebOnboardingLocation { get; } = new Uri("https://onboarding.elvera.example/");

            public Version WebOnboardingVersion { get; } = new Version(1, 2);

            public bool ShowOnboardingOnAppStart { get; set; }

            public bool ShowMiniHubOnAppStart { get; set; }

            public Option<OnboardingType> ExperimentationOnboardingType => OnboardingType.Native;

            public bool IsWebView2Installed => true;
            public bool EnableHighlightsExtraLogging { get; set; }

            public string ContainerId => "container-1";

            public Option<string> ReferralContainerId => Option<string>.None;

            public void OpenOnOnboardingIsFinished(NextFlowType nextFlowType) => Calls.Add($"Finished {nextFlowType}");
        }
    }
}
