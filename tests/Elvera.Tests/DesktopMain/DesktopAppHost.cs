using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Elvera.Common.Parallel.Tasks;
using AddInApiServer;
using AuthServer;
using Elvera.Auth;
using Elvera.Services.Auth;
using Elvera.Services.Auth.Data;
using Elvera.Desktop.Main.UserInterface.IconMenu;
using Elvera.Utils;
using LanguageExt;
using Elvera.Desktop.Main;
using Elvera.Desktop.Main.Controllers.OverlayMode;
using Elvera.Desktop.Main.Settings;
using Elvera.Desktop.Main.UserInterface.Fluid.ViewModels;
using Elvera.Desktop.Services.ApplicationRecovery;
using Elvera.Tests.UI;
using Elvera.Utils.Automation.UIAutomation;
using TrackingServer;
using UIAutomationClient;
using UIAutomationClient.StandIn;
using Xunit;

namespace Elvera.Tests.DesktopMain
{
    /// <summary>
    /// The desktop app's composition as the program makes it, with its settings pointing at the
    /// stand-in servers, which run in the test's process; its data goes to a folder of its own. Its
    /// dispatcher is a UI thread of its own, where a test presses the app's controls (<see cref="Ui"/>).
    /// </summary>
    internal sealed class DesktopAppHost : IDisposable
    {
        /// <param name="prepare">Changes the stored settings before the app reads them.</param>
        public DesktopAppHost(Action<DesktopAppHost, DesktopSettings> prepare = null)
        {
            Auth = new AuthHttpServer(AuthHttpServer.FreePort());
            Auth.Start();
            Api = new ApiHttpServer(ApiHttpServer.FreePort());
            Api.Start();
            Tracking = new TrackingHttpServer(TrackingHttpServer.FreePort());
            Tracking.Start();
            Checking = new CheckingServer.CheckingServer(CheckingServer.CheckingServer.FreePort());
            Checking.Start();
            DataFolder = Path.Combine(Path.GetTempPath(), "elvera-desktop-" + Guid.NewGuid().ToString("N"));
            var settings = DesktopSettings.Load(Path.Combine(DataFolder, "settings.json"));
            settings.AuthServerUrl = Auth.BaseUrl;
            settings.ApiUrl = Api.BaseUrl.ToString();
            settings.GnarUrl = new Uri(Tracking.BaseUrl, "gnar/").ToString();
            settings.StatsUrl = new Uri(Tracking.BaseUrl, "statsc/stats").ToString();
            settings.CapiUrl = Checking.CapiUrl;
            settings.AssetsUrl = new Uri(Api.BaseUrl, "assets/").ToString();
            settings.CheckForUpdates = false;
            prepare?.Invoke(this, settings);
            settings.Save();

            // As the program starts: the guard (named per host), the settings file, the composition.
            Start = new DesktopStart(new string[0], DataFolder, new NoRestart(), "Elvera.Desktop.Test." + Guid.NewGuid().ToString("N"));
            if (!Start.TryBegin(observeCrashes: false))
            {
                throw new InvalidOperationException("The start did not take its guard");
            }

            App = Start.Compose(Ui, _automation, Windows, null, Pipes);
        }

        /// <summary>
        /// The sign-in's pipe, in the byte mode that Mono's pipes take.
        /// </summary>
        public DesktopAuth.DesktopSignInTests.Pipes Pipes { get; } = new DesktopAuth.DesktopSignInTests.Pipes();

        /// <summary>
        /// Signs in as the user does: the icon menu's sign-in opens the page and waits on the pipe that
        /// its code challenge names; the user signs in on the page (here with the password "secret"),
        /// which sends the browser to the app's callback URL; the system gives that URL to a second
        /// start of the program. Returns once the app's identity changed to the user.
        /// </summary>
        public async Task SignInThroughTheBrowserAsync(string email)
        {
            var signedIn = new TaskCompletionSource<bool>();
            App.AuthManager.IdentityChanged += (result, _) =>
            {
                if (result.UserInfo.Email == email)
                    signedIn.TrySetResult(true);
            };
            Ui.Run(() => new IconMenu(App, () => { }).Items[0].Click());
            var challenge = (await Pipes.Created).Substring(OAuthHelper.GetPipeName("").Length);
            var page = AuthHelper.CreateUri(App.SettingsProvider.SignInUrl, challenge, App.SettingsProvider.ClientId, false,
                AuthIntent.SignIn, UiArea.OverlayState, Option<string>.None, false);
            var browser = WebRequest.CreateHttp(page + "&email=" + Uri.EscapeDataString(email) + "&password=secret");
            browser.AllowAutoRedirect = false;
            string callback;
            using (var response = (HttpWebResponse)browser.GetResponse())
                callback = response.Headers["Location"];

            using (var second = new DesktopStart(new[] { callback }, DataFolder, new NoRestart(), "Elvera.Desktop.Test." + Guid.NewGuid().ToString("N")))
                Assert.False(second.TryBegin(observeCrashes: false));
            Assert.True(await Task.WhenAny(signedIn.Task, Task.Delay(20000)) == signedIn.Task, "signed in");
        }

        private readonly AutomationContextInstance _automation = AutomationContextInstance.WrapStatic();

        /// <summary>
        /// The app's UI thread, its dispatcher.
        /// </summary>
        public UiThread Ui { get; } = new UiThread();

        /// <summary>
        /// Starts the app and waits until what the start queued on the UI thread ran and the focus
        /// subscription stands: UI Automation takes it on its worker thread, after the start returns,
        /// and a focus change before that is not heard.
        /// </summary>
        public async Task StartAsync()
        {
            await App.StartAsync();
            Ui.Run(() => { });
            var subscribed = new TaskCompletionSource<bool>();
            _automation.WorkerThread.Post(() => subscribed.SetResult(true), Priority.Critical);
            await subscribed.Task;
        }

        /// <summary>
        /// Waits up to 20 s for condition, read on the app's UI thread between its work items, as its
        /// windows read the view models.
        /// </summary>
        public void WaitFor(Func<bool> condition, string what = "") => WaitUntil(() => Ui.Run(condition), what);

        /// <summary>
        /// Waits up to 20 s for condition. What the stand-ins and the app's other threads change can
        /// change while it is read, so a read that meets a change is tried again.
        /// </summary>
        public static void WaitUntil(Func<bool> condition, string what = "")
        {
            bool Holds()
            {
                try
                {
                    return condition();
                }
                catch (InvalidOperationException)
                {
                    return false;
                }
            }

            var deadline = DateTime.UtcNow.AddSeconds(20);
            while (!Holds() && DateTime.UtcNow < deadline)
            {
                Thread.Sleep(20);
            }

            Assert.True(Holds(), what);
        }

        private readonly List<UiNode> _windows = new List<UiNode>();

        /// <summary>
        /// Another app's window with a text field holding text, on the stand-in desktop until the host is disposed.
        /// </summary>
        public UiNode AddField(string text)
        {
            var window = UiDesktop.Root.Add(new UiNode(UIA_ControlTypeIds.UIA_WindowControlTypeId, "Notes", "NotesWindow") { ProcessId = 1 });
            _windows.Add(window);
            return window.Add(new UiNode(UIA_ControlTypeIds.UIA_EditControlTypeId, "Body", "Edit")
            {
                ProcessId = 1,
                Text = text,
                BoundingRectangle = new tagRECT { left = 100, top = 100, right = 500, bottom = 140 },
            });
        }

        /// <summary>The overlay's context while a field is attached, else null.</summary>
        public OverlayModeContext Context => App.OverlayModeController.Context.IfNoneUnsafe((OverlayModeContext)null);

        /// <summary>The alerts' underlines drawn over the attached field.</summary>
        public IEnumerable<HighlightGroupAlertViewModel> Underlines() =>
            Context?.FluidWindowViewModel.HighlightOverlayViewModel.Groups.OfType<HighlightGroupAlertViewModel>().ToList()
            ?? new List<HighlightGroupAlertViewModel>();

        public AuthHttpServer Auth { get; }

        public ApiHttpServer Api { get; }

        public TrackingHttpServer Tracking { get; }

        public CheckingServer.CheckingServer Checking { get; }

        public FakeWindows Windows { get; } = new FakeWindows();

        public string DataFolder { get; }

        public DesktopSettings Settings => Start.Settings;

        public DesktopStart Start { get; }

        public DesktopComposition App { get; }

        /// <summary>
        /// The crash observer is not attached in tests, so nothing restarts.
        /// </summary>
        internal sealed class NoRestart : IRestartApplicationHandler
        {
            public void StartNewApplication(string fileName, string arguments) => throw new InvalidOperationException(fileName);

            public void ShutdownApplication() => throw new InvalidOperationException("shutdown");
        }

        public void Dispose()
        {
            // The app detaches from a field that still stands (the assistant's leave re-measures it).
            Ui.Run(App.Dispose);
            Ui.Dispose();
            _windows.ForEach(window => UiDesktop.Root.Remove(window));
            Start.Dispose();
            Tracking.Dispose();
            Checking.Dispose();
            Api.Dispose();
            Auth.Dispose();
            try
            {
                Directory.Delete(DataFolder, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
