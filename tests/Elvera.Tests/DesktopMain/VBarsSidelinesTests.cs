using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using Elvera.Desktop.Attachment.Focus;
using Elvera.Desktop.Features;
using Elvera.Desktop.Main.Controllers.Cheetah;
using Elvera.Desktop.Main.Controllers.Cheetah.VBarsConfiguration;
using Elvera.Desktop.Main.UserInterface.Fluid.ViewModels;
using Elvera.Domain.Application.View.Cheetah;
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
    /// The sidelines (the AI rewrite bars beside a field's text): whether the app offers them in
    /// the focused application, their apply through the sidelines controller, their size per
    /// application, and where a bar stands beside its text. The rewrite card's apply, dismiss and
    /// feedback (VBarsControllerSafe) stay out of the build: see the README.
    /// </summary>
    public class VBarsSidelinesTests
    {
        private static IElementInfo Element(string exe, string url = null) =>
            new ElementInfo(exe, exe, new Version(1, 0), "Body", new AutomationPathItem[0], url);

        /// <summary>
        /// What the Cheetah side behind the sidelines controller is told.
        /// </summary>
        private sealed class SidelinesFacade : ISidelinesFacade
        {
            public readonly List<string> Calls = new List<string>();

            public IObservable<CommandResult> MessageCommandResultReceived => Observable.Empty<CommandResult>();
            public IObservable<RewriteResult> MessageRewriteResultReceived => Observable.Empty<RewriteResult>();
            public IObservable<TextActionError> MessageErrorReceived => Observable.Empty<TextActionError>();
            public void SendInvokeCommand(InvokeCommand invokeCommand) => Calls.Add("command");
            public void SendInvokeRewriteCommand(InvokeRewrite invokeRewrite) => Calls.Add("rewrite");
            public void ShowSidelinesContext() => Calls.Add("show");
            public void HideSidelinesContext() => Calls.Add("hide");

            public Task<bool> ApplySidelineText(Tuple<string, Range> data)
            {
                Calls.Add($"apply {data.Item1} {data.Item2.Start}-{data.Item2.End}");
                return Task.FromResult(true);
            }
        }

        [Fact]
        public async Task SidelinesAreOfferedInWordToASignedInUserAndTheirRewriteApplies()
        {
            using var host = new DesktopAppHost();
            host.Settings.Features["G2VBarsTreatment"] = true;
            var vBars = new CheetahVBarsController(host.App.Dispatcher, new OldVBarsConfigurationProvider(host.App.Features));
            var facade = new SidelinesFacade();
            var sidelines = new SidelinesController(facade);

            vBars.Start(sidelines, Element("winword.exe"), AuthStatus.LoggedIn);
            Assert.True(vBars.AreVBarsAllowedInCurrentContext);
            Assert.True(await sidelines.ApplySidelineText(Tuple.Create("We met.", new Range(0, 12))));
            vBars.Stop();
            Assert.Equal(new[] { "show", "apply We met. 0-12", "hide" }, facade.Calls);

            // Elsewhere, or signed out, nothing is shown; Stop still hides what may be left.
            facade.Calls.Clear();
            vBars.Start(sidelines, Element("notepad.exe"), AuthStatus.LoggedIn);
            Assert.False(vBars.AreVBarsAllowedInCurrentContext);
            vBars.Start(sidelines, Element("winword.exe"), AuthStatus.Anonymous);
            Assert.False(vBars.AreVBarsAllowedInCurrentContext);
            vBars.Stop();
            Assert.Equal(new[] { "hide" }, facade.Calls);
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
