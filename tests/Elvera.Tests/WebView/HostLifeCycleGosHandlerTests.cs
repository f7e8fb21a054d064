using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Elvera.Common.Reactive;
using Elvera.Desktop.WebView.GosHandlers;
using Elvera.Services.Premium;
using Elvera.Services.Premium.ShowUpgradeCardStrategies;
using Elvera.Tests.Gos;
using Elvera.Tracking;
using Elvera.Utils;
using LanguageExt;
using NLog;
using NLog.Config;
using NLog.Targets;
using Xunit;

namespace Elvera.Tests.WebView
{
    /// <summary>
    /// The desktop's "host.lifecycle" handler as the applet reaches it: registered on the broker of
    /// the GOS runtime, with the in-memory bridge in place of WebView2.
    /// </summary>
    [Collection("NLog configuration")]
    public class HostLifeCycleGosHandlerTests : IDisposable
    {
        private readonly GosTestRuntime runtime = new GosTestRuntime();
        private readonly Browser browser = new Browser();
        private readonly HostLifeCycleGosHandler handler;

        public HostLifeCycleGosHandlerTests()
        {
            // The page is shown at 125 % text size.
            handler = new HostLifeCycleGosHandler(Option<Elvera.Desktop.WebView.Move.Broker.GOSObjectBroker>.Some(runtime.Broker),
                new PremiumController(new ShowUpgradeCardBasicStrategy()), new Reports(), "qa", "1.2.3", "container-1", "user-1",
                "1.1.5", browser, false, new Dictionary<string, string>(), new ObservableProperty<double>(1.25));
        }

        public void Dispose()
        {
            handler.Dispose();
            runtime.Dispose();
        }

        private sealed class Browser : IWebHelper
        {
            public List<string> Opened { get; } = new List<string>();

            public bool OpenUrlInBrowser(string url)
            {
                Opened.Add(url);
                return true;
            }
        }

        private sealed class Reports : IInfoStorage
        {
            public void Report(string description, IDictionary<string, object> data = null) { }
            public void Report<TSource>(string description, IDictionary<string, object> data = null) { }
            public void ReportNoUserId(string description, IDictionary<string, object> data) { }
        }

        private JsonNode Request(string action, string data)
        {
            runtime.Bridge.FromApplet("{\"id\":\"9\",\"type\":\"request\",\"action\":\"host.lifecycle." + action + "\",\"data\":" + data + "}");
            var reply = JsonNode.Parse(runtime.Bridge.NextPosted())!;
            Assert.Equal("9", (string)reply["id"]!);
            return reply["data"]!;
        }

        [Fact]
        public void Initialize_is_answered_with_the_host_and_its_protocols_and_sizes_the_window()
        {
            (int Height, int Width)? size = null;
            handler.ReceiveInitFromWebViewEvent += (height, width) => size = (height, width);

            var reply = Request("initialize", "{\"initialSize\":{\"width\":300,\"height\":150}}");

            Assert.Equal("success", (string)reply["status"]!);
            var host = reply["data"]!;
            Assert.Equal("0.1.1", (string)host["version"]!);
            Assert.Equal("qa", (string)host["environment"]!);
            Assert.Equal("windowsExtension", (string)host["clientType"]!);
            Assert.Equal("1.2.3", (string)host["clientVersion"]!);
            Assert.Equal("container-1", (string)host["containerId"]!);
            Assert.Equal("user-1", (string)host["userId"]!);
            var protocols = host["protocolVersions"]!;
            Assert.Equal(HostLifeCycleGosHandler.ProtocolVersion, (string)protocols["host"]!);
            Assert.Equal(AlertsGosHandler.ProtocolVersion, (string)protocols["alerts"]!);
            Assert.Equal(CapiSocketGosHandler.ProtocolVersion, (string)protocols["capiSocket"]!);
            Assert.Equal(EditSessionGosHandler.ProtocolVersion, (string)protocols["editSession"]!);
            Assert.Equal(UserAccountGosHandler.ProtocolVersion, (string)protocols["userAccount"]!);
            Assert.Equal(SduiGosHandler.ProtocolVersion, (string)protocols["sdui"]!);
            Assert.Equal("1.1.5", (string)protocols["cheetah"]!);
            // The window takes the page's size at the text scale.
            Assert.Equal((187, 375), size);
        }

        [Fact]
        public void Resize_log_and_openURL_reach_their_handlers()
        {
            (int Height, int Width)? resized = null;
            handler.ReceiveResizeFrameRequestFromWebViewEvent += (height, width) => resized = (height, width);
            var frame = Request("resize", "{\"size\":{\"width\":200,\"height\":100}}")["data"]!["frame"]!;
            Assert.Equal((125, 250), resized);
            Assert.Equal(200, (int)frame["width"]!);
            Assert.Equal("min", (string)frame["resizePossibility"]!);

            var target = new MemoryTarget { Layout = "${level}|${message}|${event-properties:WebView}" };
            var config = new LoggingConfiguration();
            config.AddRuleForAllLevels(target, typeof(HostLifeCycleGosHandler).FullName);
            LogManager.Configuration = config;
            try
            {
                Assert.Equal("success", (string)Request("log", "{\"level\":\"error\",\"message\":\"Render failed\",\"data\":{\"step\":\"load\"}}")["status"]!);
                Assert.Equal("success", (string)Request("log", "{\"level\":\"info\",\"message\":\"Loaded\",\"data\":{}}")["status"]!);
            }
            finally
            {
                LogManager.Configuration = null;
            }

            // Every page log is written at debug level; only the error also goes to the web view log.
            Assert.Equal(new[] { "Debug|Render failed|", "Info|WebView error: log message|true", "Debug|Loaded|" }, target.Logs.ToArray());

            Assert.Equal("success", (string)Request("openURL", "{\"url\":\"https://www.example.com/plans\",\"isUpgradeFlowInitiator\":false}")["status"]!);
            Assert.Equal(new[] { "https://www.example.com/plans" }, browser.Opened);
        }
    }
}
