// Plays Office's part for the add-in, as Word does with a COM add-in: it creates the add-in's object
// (ProgId ElveraAddIn.Connect) and calls IDTExtensibility2, IRibbonExtensibility and
// ICustomTaskPaneConsumer on it, then the ribbon's callbacks as its user presses buttons.
// Word is the stand-in NetOffice.StandIn.WordHost; the add-in's services are the local stand-in servers,
// which Elvera.dll.config (written here, beside Elvera.dll) points the add-in at.
// Usage: OfficeHost.exe [word-version]   (default 16.0; a version below 12 makes the add-in disable itself)
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using System.Xml.Linq;
using Extensibility;
using NetOffice.OfficeApi;
using NetOffice.StandIn;
using RibbonControl = NetOffice.StandIn.RibbonControl;

namespace OfficeHost
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            var version = args.Length > 0 ? args[0] : "16.0";
            using (var checking = new CheckingServer.CheckingServer(CheckingServer.CheckingServer.FreePort()))
            using (var auth = new AuthServer.AuthHttpServer(AuthServer.AuthHttpServer.FreePort()))
            using (var api = new AddInApiServer.ApiHttpServer(AddInApiServer.ApiHttpServer.FreePort()))
            using (var tracking = new TrackingServer.TrackingHttpServer(TrackingServer.TrackingHttpServer.FreePort()))
            {
                checking.Start();
                auth.Start();
                api.Start();
                tracking.Start();
                WriteAddInConfig(checking, auth, api, tracking);

                var word = new WordHost(version);
                word.New("A document Word opened with.");
                Console.WriteLine($"Word {word.Version} started with {word.Documents.Count} document.");

                try
                {
                    Run(word);
                }
                catch (TypeLoadException e) when (Type.GetType("Mono.Runtime") != null)
                {
                    // Mono has no WPF: the add-in's object holds WPF windows and its WPF application.
                    Console.WriteLine("The add-in needs WPF, which Mono lacks: " + e.Message);
                    return 2;
                }

                Console.WriteLine($"The tracking stand-in received {tracking.Received.Count} requests: "
                                  + string.Join(", ", tracking.Received.GroupBy(r => r.Service).Select(g => g.Key + " " + g.Count())));
                return 0;
            }
        }

        private static void Run(WordHost word)
        {
            var connect = new Elvera.AddIn.Connect.Connect();
            IDTExtensibility2 addIn = connect;
            Array custom = new object[0];

            addIn.OnConnection(word, ext_ConnectMode.ext_cm_Startup, connect, ref custom);
            var ribbonXml = ((IRibbonExtensibility)connect).GetCustomUI("Microsoft.Word.Document");
            Console.WriteLine($"Ribbon XML for Word documents: {ribbonXml.Length} characters.");

            var ribbon = new RibbonUI();
            connect.RibbonOnLoadHandlerWordDocument(new IRibbonUI(null, ribbon));
            ((ICustomTaskPaneConsumer)connect).CTPFactoryAvailable(new TaskPaneFactory(word));
            addIn.OnStartupComplete(ref custom);
            WaitFor(() => ribbon.Invalidations > 0, "the add-in to finish starting");
            if (connect.GetErrorGroupVisible(null))
            {
                // The ribbon then shows the add-in's error group instead of its buttons.
                Console.WriteLine("The add-in disabled itself: " + connect.GetErrorTitleLabel(null));
                Shutdown(addIn, word);
                return;
            }

            var letter = word.Open(@"C:\Users\Office\Documents\Letter.docx", "Dear Anna, thank you for for the book.");
            Console.WriteLine("Opened " + letter.Name + ".");

            var window = word.ActiveWindow;
            var buttons = XDocument.Parse(ribbonXml).Descendants()
                .Where(e => e.Name.LocalName == "toggleButton" || e.Name.LocalName == "button")
                .Select(e => (kind: e.Name.LocalName, id: (string)e.Attribute("id"), tag: (string)e.Attribute("tag")))
                .Where(b => b.id != null)
                .ToList();
            IRibbonControl Control((string kind, string id, string tag) b) => new IRibbonControl(null, new RibbonControl(b.id, window, b.tag));
            string Label((string kind, string id, string tag) b) => connect.RibbonGetLabelHandler(Control(b));

            // As Office asks for each control's label when it draws the ribbon.
            var enable = buttons.First(b => b.kind == "toggleButton" && Label(b) == Elvera.AddIn.UI.Properties.Resources.Ribbon_EnableButton_Label);
            Console.WriteLine("Pressing " + Label(enable) + ".");
            connect.RibbonOnToggleActionHandler(Control(enable), true);
            WaitFor(() => word.ActiveDocument != null && connect.RibbonGetPressedHandler(Control(enable)), "checking to start");
            Console.WriteLine("Checking is on: the button now reads " + Label(enable) + ".");

            var settings = buttons.First(b => b.kind == "button" && Label(b) == Elvera.AddIn.UI.Properties.Resources.Ribbon_SettingsButton_Label);
            Console.WriteLine("Pressing " + Label(settings) + ".");
            connect.RibbonOnActionHandler(Control(settings));

            Shutdown(addIn, word);
        }

        private static void Shutdown(IDTExtensibility2 addIn, WordHost word)
        {
            Array custom = new object[0];
            addIn.OnBeginShutdown(ref custom);
            addIn.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
            word.Quit();
            Console.WriteLine("Word closed.");
        }

        /// <summary>The add-in's settings file: its services' addresses, here the stand-ins'.</summary>
        private static void WriteAddInConfig(CheckingServer.CheckingServer checking, AuthServer.AuthHttpServer auth,
            AddInApiServer.ApiHttpServer api, TrackingServer.TrackingHttpServer tracking)
        {
            var settings = new (string key, string value)[]
            {
                ("capiUrl", checking.CapiUrl),
                ("authUrl", auth.AuthUrl),
                ("dapiUrl", auth.DapiUrl),
                ("oAuthSigninUrl", auth.SignInUrl),
                ("redirectUrl", auth.BaseUrl + "redirect"),
                ("doxUrl", api.BaseUrl + "dox"),
                ("subscriptionUrl", api.BaseUrl + "subscriptions"),
                ("updateUrl", api.Feed.FeedUrl.ToString()),
                ("updateBaseInstallerUrl", api.BaseUrl.ToString()),
                ("gnarUrl", tracking.BaseUrl + "gnar/"),
                ("felogUrl", tracking.BaseUrl + "felog-{0}"),
                ("irbisUrl", tracking.BaseUrl + "mixpanel"),
            };
            var config = new XDocument(new XElement("configuration", new XElement("appSettings",
                settings.Select(s => new XElement("add", new XAttribute("key", s.key), new XAttribute("value", s.value))))));
            var path = typeof(Elvera.AddIn.Connect.Connect).Assembly.Location + ".config";
            config.Save(path);
            Console.WriteLine("Add-in settings written to " + Path.GetFileName(path) + ".");
        }

        /// <summary>
        /// Waits as Office's main thread does: handling what the add-in posts to it (its dispatcher)
        /// until the condition holds.
        /// </summary>
        private static void WaitFor(Func<bool> condition, string what)
        {
            var deadline = DateTime.UtcNow.AddSeconds(30);
            while (!condition())
            {
                if (DateTime.UtcNow > deadline)
                {
                    throw new TimeoutException("Timed out waiting for " + what + ".");
                }

                var frame = new DispatcherFrame();
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => frame.Continue = false));
                Dispatcher.PushFrame(frame);
                Thread.Sleep(50);
            }
        }
    }
}
