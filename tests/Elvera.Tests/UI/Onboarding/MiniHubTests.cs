using System.Collections.Generic;
using Elvera.Desktop.Attachment.Settings;
using Elvera.Desktop.UI.Onboarding;
using Elvera.Desktop.UI.Onboarding.Controller;
using Elvera.Desktop.UI.Onboarding.ViewModels;
using Elvera.Services.Auth.Data;
using Elvera.Utils;
using Xunit;

namespace Elvera.Tests.UI.Onboarding
{
    public class MiniHubTests
    {
        private readonly FakeAuthManager _auth = new FakeAuthManager();
        private readonly RecordingGnarClient _gnar = new RecordingGnarClient();
        private readonly HubHost _host = new HubHost();
        private readonly MiniHubViewModel _hub;
        private readonly MiniHubController _controller;

        public MiniHubTests()
        {
            _hub = new MiniHubViewModel(new WebHelper(), _auth, _gnar.Tracker(), _host);
            _controller = new MiniHubController(_host, _hub, _gnar.Tracker());
            _auth.Listeners.SubscribeWithToken(_controller);
        }

        [Fact]
        public void HubCommandsReachSignInTheBrowserAndSettings()
        {
            var settingsOpened = 0;
            _hub.OnOpenSettingsWindow += () => settingsOpened++;

            _controller.ShowPresenter();
            _hub.LogInCommand.Execute(null);
            _hub.SignUpCommand.Execute(null);
            _hub.OpenNewDocumentCommand.Execute(null);
            _hub.OpenSettingsCommand.Execute(null);

            Assert.Equal(new[] { "Show", }, _host.Calls);
            Assert.Equal(new[] { "LogIn Hub", "SignUp Hub" }, _auth.Calls);
            Assert.Equal(1, settingsOpened);
            Assert.Equal(new[]
            {
                "hubShow{}",
                "hubClick{\"action\":\"OpenNewDocument\"}",
                "hubClick{\"action\":\"Settings\"}",
            }, _gnar.Events);
        }

        [Fact]
        public void IdentityChangesEndLoadingAndDecideWhatTheHubOffers()
        {
            Assert.True(_hub.IsLoading);

            _auth.Identify(new UserInfo("user-1", null, false, false, true), AuthIntent.LogIn, AuthStatus.InProgress);
            Assert.False(_hub.IsLoading);
            Assert.False(_hub.IsUserSignedIn);

            _controller.OnBeforeIdentityChanged();
            Assert.True(_hub.IsLoading);

            _host.DocsDisabled = true;
            _auth.Identify(new UserInfo("user-1", null, false, false, true), AuthIntent.LogIn);
            Assert.False(_hub.IsLoading);
            Assert.True(_hub.IsUserSignedIn);
            Assert.True(_hub.IsUserBusiness);
            Assert.False(_hub.IsNewDocumentAllowed);
            Assert.Equal(new[] { "Activate", "Activate" }, _host.Calls);
        }

        private sealed class HubHost : IMiniHubPresenter, IEnterpriseSecuritySettingsProvider
        {
            public List<string> Calls { get; } = new List<string>();

            public bool DocsDisabled { get; set; }

            public void ShowPresenter(MiniHubViewModel dataContext) => Calls.Add("Show");

            public void ActivateIfVisible() => Calls.Add("Activate");

            public void HidePresenter() => Calls.Add("Hide");
        }
    }
}
