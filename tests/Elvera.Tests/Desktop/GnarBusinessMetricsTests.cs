using System;
using System.Linq;
using System.Threading.Tasks;
using Elvera.Desktop;
using Elvera.Desktop.Gnar;
using Elvera.Desktop.Services.Logging;
using Elvera.Tracking.Gnar;
using Newtonsoft.Json.Linq;
using TrackingServer;
using Xunit;

namespace Elvera.Tests.Desktop
{
    public class GnarBusinessMetricsTests : IDisposable
    {
        private readonly TrackingHttpServer _server = new TrackingHttpServer(TrackingHttpServer.FreePort());

        public GnarBusinessMetricsTests() => _server.Start();

        public void Dispose() => _server.Dispose();

        [Fact]
        public async Task AutocorrectToggleAndCrashReachTheTrackingServer()
        {
            IGnarClient gnar = new GnarClient(
                GnarClientEnvironment.createForNewInstance(ContainerId.deriveFromString("machine-1"), "desktop", "1.0.0", true),
                GnarConfig.FromBaseUrl(new Uri(_server.BaseUrl, "gnar/"), "https://origin.example"));
            var tracker = new BusinessMetricTracker(new WinExtensionGnarClient(gnar)) { IsSduiFeed = true };

            var autocorrect = new AutocorrectMetricListener(tracker);
            autocorrect.OnAutocorrectEnabledChanged(false);
            autocorrect.OnAutocorrectTriggered();
            Assert.Equal(1, tracker.SessionMetrics.AutocorrectTriggered.Value);

            var crash = new InvalidOperationException("boom");
            GlobalExceptionObserver.TrackExceptions(tracker);
            GlobalExceptionObserver.LogFatalAndRestartApplication(crash, "Unhandled exception");

            var flush = gnar.Flush();
            Assert.Same(flush, await Task.WhenAny(flush, Task.Delay(10000)));
            Assert.True(flush.Result);

            var events = _server.Received
                .Where(r => r.Service == GnarEndpoints.Service && r.Path == "/gnar/events")
                .SelectMany(r => (JArray)JObject.Parse(r.Body)["events"])
                .ToList();
            var toggle = events.Single(e => (string)e["eventName"] == "autocorrectSettingsToggleClick");
            Assert.Equal("Off", (string)toggle["choice"]);
            var fatal = events.Single(e => (string)e["eventName"] == "fatalException");
            Assert.Equal("System.InvalidOperationException", (string)fatal["exceptionType"]);
            Assert.Equal("Unhandled exception", (string)fatal["message"]);
            Assert.Equal(ExceptionInfoProvider.GetHash(crash), (string)fatal["hash"]);
            Assert.True((bool)fatal["isSduiFeed"]);
            Assert.False(string.IsNullOrEmpty((string)fatal["crashId"]));
        }
    }
}
