using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Elvera.Desktop.Main;
using Elvera.Desktop.Main.Controllers.InProductOnboarding;
using Elvera.Desktop.Services.ApplicationRecovery;
using Elvera.Desktop.Main.UserInterface.Windows;
using Elvera.UI.Common.Utils.Assets;
using Elvera.Utils.Automation.UIAutomation;
using Elvera.Utils.Dispatching;
using NLog;

namespace Elvera.Desktop.Program
{
    /// <summary>
    /// The desktop app's entry. Arguments: "recovery-restart restartErrorType=… restartReason=…"
    /// when the crash observer restarts it; "--data=&lt;folder&gt;" to keep settings and logs
    /// elsewhere than %AppData%\Elvera; the browser sign-in's callback URL
    /// ("elvera://oauth?code=…&amp;code_challenge=…", the program being the elvera:// URL handler),
    /// whose code goes to the running instance before this start ends.
    /// </summary>
    public static class Program
    {
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();

        [STAThread]
        public static int Main(string[] args)
        {
            var dataArg = args.FirstOrDefault(arg => arg.StartsWith("--data=", StringComparison.Ordinal));
            var dataFolder = dataArg != null
                ? dataArg.Substring("--data=".Length)
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Elvera");

            var start = new DesktopStart(args, dataFolder, new RestartApplicationHandler());
            if (!start.TryBegin())
            {
                return 0;
            }

            try
            {
                return Run(start);
            }
            catch (FileNotFoundException e) when (e.FileName?.StartsWith("PresentationFramework", StringComparison.Ordinal) == true)
            {
                // Mono has no WPF: the start goes as far as the app's windows, then ends.
                _logger.Error("WPF is not on this machine; the app's windows cannot be made.");
                return 2;
            }
        }

        /// <summary>
        /// The WPF part of the start, in a method of its own so that loading WPF fails here, after
        /// the guard, the log and the settings, where a machine has none.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int Run(DesktopStart start)
        {
            var app = new App();
            app.InitializeComponent();
            var dispatcher = new DispatcherWrapper(app.Dispatcher);
            using (var composition = start.Compose(dispatcher, AutomationContextInstance.WrapStatic(),
                       new WindowFactory(dispatcher), new AssetManager(new Uri(start.Settings.AssetsUrl), new HttpClient())))
            using (var icon = new NotificationIcon(new Main.UserInterface.IconMenu.IconMenu(composition, app.Shutdown)))
            {
                composition.QuitRequested += app.Shutdown;
                composition.InProductOnboarding = new InProductOnboardingController(composition.DapiProperties,
                    composition.SettingsProvider, composition.Features);
                app.Startup += (_, _) => StartAsync(composition);
                return app.Run();
            }
        }

        private static async void StartAsync(DesktopComposition composition)
        {
            try
            {
                var result = await composition.StartAsync();
                _logger.Info("Started, signed in as {0}", result.UserInfo.IsAnonymous ? "anonymous" : result.UserInfo.Email);
            }
            catch (Exception exception)
            {
                _logger.Error(exception, "The app could not start its services");
            }
        }
    }
}
