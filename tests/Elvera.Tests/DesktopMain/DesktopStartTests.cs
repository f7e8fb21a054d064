using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Elvera.Desktop.Main;
using Elvera.Desktop.Main.UserInterface.IconMenu;
using Elvera.Desktop.UI.Onboarding.ViewModels;
using Elvera.Tests.UI;
using Elvera.Tracking.Gnar;
using Elvera.Utils.Automation.UIAutomation;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Elvera.Tests.DesktopMain
{
    /// <summary>
    /// The program's start as far as it runs without WPF: the one-instance guard, the settings file,
    /// the composition started against the stand-ins, and the icon menu over it.
    /// </summary>
    public class DesktopStartTests : IDisposable
    {
        private readonly DesktopAppHost _host = new DesktopAppHost();

        public void Dispose() => _host.Dispose();

        [Fact]
        public async Task StartTakesTheGuardReadsItsSettingsAndStartsTheServicesAgainstTheStandIns()
        {
            Assert.Equal(Path.Combine(_host.DataFolder, "settings.json"), _host.Settings.FilePath);
            Assert.Equal(_host.Checking.CapiUrl, _host.Settings.CapiUrl);

            var result = await _host.App.StartAsync();

            Assert.True(result.UserInfo.IsAnonymous);
            Assert.Equal(Elvera.Services.Auth.Data.AuthStatus.Anonymous, _host.App.AuthManager.AuthStatus);

            // A second instance under the same guard name, started from another thread (a mutex is its owner thread's again), ends at once.
            var guardName = "Elvera.Desktop.Test." + Guid.NewGuid().ToString("N");
            using (var first = new DesktopStart(new string[0], _host.DataFolder, new DesktopAppHost.NoRestart(), guardName))
            {
                Assert.True(first.TryBegin(observeCrashes: false));
                var secondBegan = true;
                var other = new Thread(() =>
                {
                    using (var second = new DesktopStart(new string[0], _host.DataFolder, new DesktopAppHost.NoRestart(), guardName))
                    {
                        secondBegan = second.TryBegin(observeCrashes: false);
                    }
                });
                other.Start();
                other.Join();
                Assert.False(secondBegan);
            }
        }

        [Fact]
        public async Task CallbackUrlGivenToASecondStartCompletesTheFirstStartsSignIn()
        {
            await _host.StartAsync();
            var device = _host.Settings.Tdi;
            Assert.NotNull(device);

            await _host.SignInThroughTheBrowserAsync("ann@elvera.test");

            Assert.Equal("Signed in as ann@elvera.test", new IconMenu(_host.App, () => { }).Items[0].Title());
            var session = _host.Auth.Store.Find(_host.Settings.UserAccountCredentials.AuthToken);
            Assert.Equal(("ann@elvera.test", session.Account.Id), (session.Account.Email, _host.App.AuthManager.UserInfo.Id));
            // The signed-in session keeps the device's id, and the app's events now name the user.
            Assert.Equal(device, session.Tdi);
            _host.App.BusinessMetricTracker.HubShow();
            Assert.True(await ((IGnarClient)_host.App.GnarClient).Flush());
            Assert.Contains(_host.Tracking.Received.Where(r => r.Path == "/gnar/events")
                .SelectMany(r => (JArray)JObject.Parse(r.Body)["events"]), e => (string)e["userId"] == session.Account.Id);
        }

        [Fact]
        public async Task FirstStartShowsTheOnboardingAndALaterOneTheMiniHub()
        {
            await _host.StartAsync();
            Assert.IsType<ElevateYourWritingViewModel>(_host.Windows.Onboarding.Native.OnboardingContent);
            Assert.Null(_host.Windows.MiniHub.Shown);

            var windows = new FakeWindows();
            using (var later = new DesktopStart(new string[0], _host.DataFolder, new DesktopAppHost.NoRestart(), "Elvera.Desktop.Test." + Guid.NewGuid().ToString("N")))
            {
                Assert.True(later.TryBegin(observeCrashes: false));
                using (var app = later.Compose(new InlineDispatcher(), AutomationContextInstance.WrapStatic(), windows, null))
                {
                    await app.StartAsync();
                    Assert.Null(windows.Onboarding.Native);
                    Assert.False(windows.MiniHub.Shown.IsUserSignedIn);
                }
            }
        }

        [Fact]
        public async Task IconMenuTogglesLogCaptureAndOpensTheIssueReporter()
        {
            await _host.App.StartAsync();
            var quit = 0;
            var menu = new IconMenu(_host.App, () => quit++);
            IconMenuItem Item(string title) => menu.Items.Single(item => item.Title().StartsWith(title, StringComparison.Ordinal));

            Assert.Equal("Sign in…", menu.Items[0].Title());
            Assert.False(Item("Sign out").IsEnabled());

            var capture = Item("Capture logs");
            Assert.False(capture.IsChecked());
            _host.Ui.Run(capture.Click);
            Assert.True(capture.IsChecked());
            Assert.True(_host.App.LoggingService.IsFileLoggingEnabled);
            _host.Ui.Run(capture.Click);
            Assert.False(capture.IsChecked());
            Assert.False(_host.App.LoggingService.IsFileLoggingEnabled);

            _host.Ui.Run(Item("Report an issue").Click);
            Assert.Equal(1, _host.Windows.IssueReporter.Shown);

            _host.Ui.Run(Item("Quit").Click);
            Assert.Equal(1, quit);
        }
    }
}
