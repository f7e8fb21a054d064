using System;
using System.IO;
using AddInApiServer;
using AuthServer;
using Elvera.Desktop.Main;
using Elvera.Desktop.Main.Settings;
using Elvera.Tests.UI;
using Elvera.Utils.Automation.UIAutomation;
using TrackingServer;

namespace Elvera.Tests.DesktopMain
{
    /// <summary>
    /// The desktop app's composition as the program makes it, with its settings pointing at the
    /// stand-in servers, which run in the test's process; its data goes to a folder of its own.
    /// </summary>
    internal sealed class DesktopAppHost : IDisposable
    {
        public DesktopAppHost()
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
            Settings = DesktopSettings.Load(Path.Combine(DataFolder, "settings.json"));
            Settings.AuthServerUrl = Auth.BaseUrl;
            Settings.ApiUrl = Api.BaseUrl.ToString();
            Settings.GnarUrl = new Uri(Tracking.BaseUrl, "gnar/").ToString();
            Settings.CapiUrl = Checking.CapiUrl;
            Settings.AssetsUrl = new Uri(Api.BaseUrl, "assets/").ToString();
            Settings.CheckForUpdates = false;
            App = new DesktopComposition(Settings, new InlineDispatcher(), DataFolder, AutomationContextInstance.WrapStatic(), Windows, null);
        }

        public AuthHttpServer Auth { get; }

        public ApiHttpServer Api { get; }

        public TrackingHttpServer Tracking { get; }

        public CheckingServer.CheckingServer Checking { get; }

        public FakeWindows Windows { get; } = new FakeWindows();

        public string DataFolder { get; }

        public DesktopSettings Settings { get; }

        public DesktopComposition App { get; }

        public void Dispose()
        {
            App.Dispose();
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
