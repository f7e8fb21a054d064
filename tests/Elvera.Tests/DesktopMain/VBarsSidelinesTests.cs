using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using Elvera.Desktop.Attachment.Focus;
using Elvera.Desktop.Features;
using Elvera.Desktop.Main.Controllers.OverlayMode;
using Elvera.Desktop.Main.Controllers.Cheetah.VBarsConfiguration;
using Elvera.Desktop.Main.UserInterface.Fluid.ViewModels;
using Elvera.Desktop.Main.UserInterface.IconMenu;
using Elvera.Domain.TextChecking.VBars.Models;
using Elvera.Services.OAuth2.Models;
using Elvera.TextActions.Protocol;
using UIAutomationClient;
using UIAutomationClient.StandIn;
using Elvera.Domain.TextChecking.Cheetah;
using Elvera.Domain.TextChecking.Cheetah.Models;
using Elvera.Domain.TextChecking.Editor;
using Elvera.Services.Auth.Data;
using LanguageExt;
using Newtonsoft.Json;
using Xunit;
using Range = Elvera.Common.Data.Range;

namespace Elvera.Tests.DesktopMain
{
    /// <summary>
    /// The sidelines (the AI rewrite bars beside a field's text): as the app starts them on attach,
    /// a rewrite offered by the checking stand-in and applied to the field; their size per
    /// application, and where a bar stands beside its text. The rewrite card's dismiss and
    /// feedback (VBarsControllerSafe) stay out of the build: see the README.
    /// </summary>
    public class VBarsSidelinesTests
    {
        private static IElementInfo Element(string exe, string url = null) =>
            new ElementInfo(exe, exe, new Version(1, 0), "Body", new AutomationPathItem[0], url);

        /// <summary>
        /// Word's process for the focus tracker, which names a field's application by its process:
        /// a program that waits, run under that name.
        /// </summary>
        private static Process StartProcessNamed(string name)
        {
            var file = Path.Combine(Path.GetTempPath(), "elvera-" + Guid.NewGuid().ToString("N"), name);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.Copy("/bin/sleep", file);
            var process = Process.Start(new ProcessStartInfo(file, "60") { UseShellExecute = false });
            // Until the new process has run its program, it goes by its parent's name.
            DesktopAppHost.WaitUntil(() =>
            {
                using var started = Process.GetProcessById(process.Id);
                return started.ProcessName == name;
            }, name + " started");
            return process;
        }

        [Fact]
        public async Task ARewriteIsOfferedBesideAWordFieldOfASignedInUserAndAppliesToTheField()
        {
            // A user who signed in before: the session's tokens are stored. The experiment service
            // gives the user the sidelines' treatment, whose configuration names Word and its width.
            using var host = new DesktopAppHost((host, settings) =>
            {
                var account = host.Auth.Store.NewAccount(false, "ann@elvera.test", "secret", "email");
                account.ExperimentGroups.Add("G2VBarsTreatment");
                account.ExperimentConfigs["G2VBarsTreatment"] = "{ 'EnabledIntegrations': { 'Sudio': { 'winword.exe': null } }, " +
                    "'PerAppConfigs': { 'winword.exe': [ { 'Config': { 'LeftVBarMargin': 2, 'VBarWidth': 13 } } ] } }";
                var signedIn = host.Auth.Store.Open(account, null, null);
                settings.UserAccountCredentials = UserAccountCredentials.FromBramemexTokens(account.Email,
                    new BramemexTokens(signedIn.Token, signedIn.Csrf, signedIn.Tdi, false));
            });
            host.Auth.Store.NewAccount(false, "bob@elvera.test", "secret", "oauth");
            await host.StartAsync();
            Assert.Equal(AuthStatus.LoggedIn, host.App.AuthManager.AuthStatus);

            using var word = StartProcessNamed("winword");
            var window = UiDesktop.Root.Add(new UiNode(UIA_ControlTypeIds.UIA_WindowControlTypeId, "Document1", "OpusApp") { ProcessId = word.Id });
            var field = window.Add(new UiNode(UIA_ControlTypeIds.UIA_EditControlTypeId, "Body", "Edit")
            {
                ProcessId = word.Id,
                Text = "We really met. It was just late.",
                BoundingRectangle = new tagRECT { left = 100, top = 100, right = 500, bottom = 140 },
            });
            try
            {
                UiDesktop.Focus(field);
                OverlayModeContext Context() => host.App.OverlayModeController.Context.IfNoneUnsafe((OverlayModeContext)null);
                host.WaitFor(() => Context() != null && host.Checking.ReceivedOf("submit_ot").Any(), "attached and checked");
                Assert.True(host.App.VBars.AreVBarsAllowedInCurrentContext);
                var info = Context().ElementFocusInfo.Info;
                Assert.Equal(13d, host.App.VBarsConfiguration.VBarWidth(info.DewebviewfiedExecutableName, info.Domain));

                // The sideline's card asks for the rewrite of its sentence; the checking service offers one.
                var sidelines = Context().SidelinesController;
                var offered = new List<RewriteResult>();
                using var subscription = sidelines.MessageRewriteResultReceived.Subscribe(offered.Add);
                var sentence = new Range(0, 14);
                host.Ui.Run(() => sidelines.SendInvokeRewriteCommand(new InvokeRewrite("bar-1", new RewriteKindRephrase(), new Dictionary<string, JsonValue>(),
                    new ScopeSessionText { Range_Optional = new Range_ { Start = sentence.Start, End = sentence.End } },
                    new Dictionary<string, JsonValue>(), null)));
                host.WaitFor(() => offered.Count == 1, "rewrite offered");
                Assert.Equal(("bar-1", "We met.", ResultKind.Final), (offered[0].CorrelationId, offered[0].Rewrite, offered[0].Kind));
                Assert.Equal(RewritePromptType.Rephrase, RewritePromptTypeExtensions.FromBackendResponse(offered[0]));

                Assert.True(await host.Ui.Run(() => sidelines.ApplySidelineText(Tuple.Create(offered[0].Rewrite, sentence))));
                Assert.Equal("We met. It was just late.", field.Text);

                // The user signs out, and another, whom the experiment service gives no sidelines,
                // signs in: none beside the field.
                host.Ui.Run(new IconMenu(host.App, () => { }).Items.Single(item => item.Title() == "Sign out").Click);
                host.WaitFor(() => host.App.AuthManager.AuthStatus == AuthStatus.Anonymous, "signed out");
                await host.SignInThroughTheBrowserAsync("bob@elvera.test");
                var before = Context();
                UiDesktop.Focus(field);
                host.WaitFor(() => Context() != null && Context() != before, "attached again");
                Assert.False(host.App.VBars.AreVBarsAllowedInCurrentContext);
            }
            finally
            {
                window.Remove(field);
                UiDesktop.Root.Remove(window);
                word.Kill();
                word.WaitForExit();
                Directory.Delete(Path.GetDirectoryName(word.StartInfo.FileName), true);
            }
        }

        private sealed class Treatment : IExperimentTreatmentDetails
        {
            private readonly string _json;

            public Treatment(string json) => _json = json;

            public bool IsEnabled => _json != null;

            public Option<T> GetConfig<T>() => _json == "" ? Option<T>.None : JsonConvert.DeserializeObject<T>(_json);
        }

        [Fact]
        public void RemoteConfigurationEnablesSidelinesPerApplicationAndDomainAndSizesThem()
        {
            const string config = @"{
                'EnabledIntegrations': { 'Sudio': { 'chrome.exe': [ 'docs.example.com' ], 'winword.exe': null } },
                'PerAppConfigs': {
                    'chrome.exe': [ { 'IncludedDomains': [ 'docs.example.com' ], 'Config': { 'LeftVBarMargin': 4, 'VBarWidth': 9 } },
                                    { 'Config': { 'LeftVBarMargin': 1, 'VBarWidth': 11 } } ],
                    'default': [ { 'Config': { 'LeftVBarMargin': 2, 'VBarWidth': 13 } } ] } }";
            var switches = new FeatureSwitches
            {
                G2VBarsTreatment = new Treatment(config),
                G2VBarsInternalTreatment = new Treatment(null),
            };
            var provider = new ManakinVBarsConfigurationProvider(switches);

            Assert.True(provider.AreVBarsEnabled(AuthStatus.LoggedIn, Element("WINWORD.EXE")));
            Assert.True(provider.AreVBarsEnabled(AuthStatus.LoggedIn, Element("chrome.exe", "https://docs.example.com/d/1")));
            Assert.False(provider.AreVBarsEnabled(AuthStatus.LoggedIn, Element("chrome.exe", "https://mail.example.com/")));
            Assert.False(provider.AreVBarsEnabled(AuthStatus.LoggedIn, Element("notepad.exe")));
            Assert.False(provider.AreVBarsEnabled(AuthStatus.Anonymous, Element("winword.exe")));

            // The first entry whose domains match wins, one without domains matches any; an
            // application without entries takes the "default" one.
            Assert.Equal((4d, 9d), (provider.LeftVBarMargin("chrome.exe", "docs.example.com"), provider.VBarWidth("chrome.exe", "docs.example.com")));
            Assert.Equal((1d, 11d), (provider.LeftVBarMargin("chrome.exe", "mail.example.com"), provider.VBarWidth("chrome.exe", "mail.example.com")));
            Assert.Equal((2d, 13d), (provider.LeftVBarMargin("notepad.exe", null), provider.VBarWidth("notepad.exe", null)));

            // The internal treatment comes first: switched on without a configuration, it turns
            // the sidelines off even though the general treatment has one.
            switches.G2VBarsInternalTreatment = new Treatment("");
            switches.Raise();
            Assert.False(provider.AreVBarsEnabled(AuthStatus.LoggedIn, Element("winword.exe")));

            switches.G2VBarsInternalTreatment = new Treatment(null);
            switches.G2VBarsTreatment = new Treatment(null);
            switches.Raise();
            Assert.False(provider.AreVBarsEnabled(AuthStatus.LoggedIn, Element("winword.exe")));
            Assert.Equal(0d, provider.VBarWidth("winword.exe", null));
            provider.Dispose();
        }

        [Fact]
        public void ASidelineStandsLeftOfItsTextWithinTheWindowAndKeepsAMinimumHeight()
        {
            var sideline = new SidelineViewModelBase(new SidelineHighlightSource("s1", new Range(3, 20)), "winword.exe", null,
                new NoVBarsConfiguration());
            sideline.SetRectangles(new[] { new Rect(100, 10, 100, 5), new Rect(120, 15, 200, 5) });

            // Width 17 and its zone of 20 take 37 left of the text; the box reaches the right edge.
            Assert.Equal(new Rect(63, 10, 257, 10), sideline.VBarRect);
            Assert.Equal(25d, sideline.VBarHeight);

            sideline.SetRectangles(new[] { new Rect(20, 0, 50, 40) });
            Assert.Equal(new Rect(0, 0, 70, 40), sideline.VBarRect);
            Assert.Equal(40d, sideline.VBarHeight);
        }
    }
}
