using System;
using System.Linq;
using System.Threading;
using Elvera.AddIn.Connect;
using Elvera.AddIn.Connect.Configuration;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Utils;
using Elvera.Tracking;
using Elvera.Tracking.Felog;
using Elvera.Tracking.Gnar;
using Elvera.Tracking.Statsc;
using Newtonsoft.Json.Linq;
using TrackingServer;
using Xunit;

namespace Elvera.Tests.AddInConnect
{
    /// <summary>
    /// Crash reporting and usage tracking as Connect binds them (Gnar and Felog clients made from the
    /// gnarUrl and felogUrl settings), against the tracking stand-in. Connect itself holds WPF objects,
    /// which Mono lacks: its ReportCrash and Cleanup, which call these, are followed through the code.
    /// </summary>
    public class TrackingTests
    {
        private static TrackingClient NewTrackingClient()
        {
            var server = AddInStandIns.Tracking;
            var settings = AppSettings.Current;
            var containerId = ContainerIdOption.NewExists(ContainerId.deriveFromString("test-machine"));
            var gnar = new OfficeAddinGnar(new GnarClient(
                GnarClientEnvironment.createForNewInstance(((ContainerIdOption.Exists)containerId).Item, "officeAddin", "6.8.263", true),
                GnarConfig.FromBaseUrl(new Uri(settings.GnarUrl), settings.OriginUrl)));
            var felog = new OfficeAddinFelog(new FelogClient(FelogConfig.FromUrls(settings.FelogUrl, settings.OriginUrl),
                new FelogEnvironment(app: "officeaddin", version: "6.8.263", environment: settings.EnvironmentName)));
            var diagnostics = new DiagnosticHelper(() => new Version(16, 0), () => "64-bit", () => "Word", () => OfficeApplicationType.Word, () => 0, null);
            return new TrackingClient(gnar, felog, new DummyStatscClient(), settings, new HostApplicationEvents(), diagnostics, containerId);
        }

        [Fact]
        public void ACrashAndTheUsersClicksReachTheTrackingServiceWhenTrackingIsFlushed()
        {
            var server = AddInStandIns.Tracking;
            var tracking = NewTrackingClient();
            var before = server.Received.Count;

            // What Connect's ReportCrash sends, then a click on the ribbon's About button.
            tracking.TrackCrashed("System.InvalidOperationException", "boom", "hash-1", "crash-1", "device-1", "user-1", "6.8.263",
                "2016", "Microsoft Office", "64-bit", "guid", "16.0.1", "Windows 10", "10.0.19045", "4.8", "528040", 96);
            tracking.PostCrashLog("crash-1", "log lines", "6.8.263", "2016", "Windows 10", "System.InvalidOperationException", "boom", "hash-1", "at Connect.Initialize()").Wait();
            tracking.TrackAboutClicked();

            // As Connect's Cleanup does at shutdown.
            Assert.True(tracking.Flush());

            var received = server.Received.Skip(before).ToList();
            var felog = received.Where(r => r.Service == FelogEndpoints.Service).Select(r => JObject.Parse(r.Body)).ToList();
            Assert.Contains(felog, r => r.ToString().Contains("crash-1") && r.ToString().Contains("stackTraceHash"));
            Assert.Contains(felog, r => r.ToString().Contains("log lines"));
            var gnarEvents = received.Where(r => r.Service == GnarEndpoints.Service)
                .SelectMany(r => (JArray)JObject.Parse(r.Body)["events"]).Select(e => (string)e["eventName"]).ToList();
            Assert.Contains("addin-crash", gnarEvents);
            Assert.Contains("about-button-click", gnarEvents);
        }
    }
}
