using System;
using System.Linq;
using System.Threading.Tasks;
using Elvera.Http;
using Elvera.Tracking.Dapi;
using Elvera.Tracking.Felog;
using Elvera.Tracking.Statsc;
using Newtonsoft.Json.Linq;
using TrackingServer;
using Xunit;

namespace Elvera.Tests.Tracking
{
    /// <summary>The add-in's log (Felog), stats (Statsc) and usage ping (Dapi) clients against the tracking stand-in.</summary>
    public class FelogStatscDapiTests : IDisposable
    {
        private readonly TrackingHttpServer server = new TrackingHttpServer(TrackingHttpServer.FreePort());

        public FelogStatscDapiTests()
        {
            server.Start();
        }

        public void Dispose()
        {
            server.Dispose();
        }

        /// <summary>As the add-in binds them: OfficeAddinFelog over a FelogClient made from the felogUrl setting.</summary>
        private static OfficeAddinFelog Felog(string felogUrl, out IFelogClient client)
        {
            client = new FelogClient(FelogConfig.FromUrls(felogUrl, "https://origin.example"), new FelogEnvironment(app: "officeaddin", version: "1.2.3", environment: "qa"));
            return new OfficeAddinFelog(client);
        }

        private ReceivedRequest[] Received(string service, int atLeast)
        {
            var deadline = DateTime.UtcNow.AddSeconds(10);
            ReceivedRequest[] requests;
            while ((requests = server.Received.Where(r => r.Service == service).ToArray()).Length < atLeast && DateTime.UtcNow < deadline)
                Task.Delay(50).Wait();
            return requests;
        }

        [Fact]
        public async Task FelogRecordsReachTheServiceAndRepeatedErrorsAreHeldBack()
        {
            var felog = Felog(server.BaseUrl + "felog-{0}", out var client);

            felog.OfficeAddinError("session-1", "save-failed", "doc 7", "disk full", "at Save()");
            felog.OfficeAddinError("session-1", "save-failed", "doc 8", "disk full", "at Save()");
            felog.OfficeAddinError("session-1", "open-failed", "doc 9", "locked", null);
            await felog.SendCrash("session-1", "crash-1", "dump", "1.2.3", "16.0", "Word", "10.0", "System.Exception", "boom", "hash-1", "trace");
            await client.Flush();

            var logs = server.Received.Where(r => r.Service == FelogEndpoints.Service && r.Path == "/felog-qa/log").Select(r => JObject.Parse(r.Body))
                .OrderBy(l => (string)l["extra"]["errorLabel"], StringComparer.Ordinal).ToList();
            // Records are posted as they come, not in order; the repeat of save-failed is held back.
            Assert.Equal(new[] { "open-failed", "save-failed" }, logs.Select(l => (string)l["extra"]["errorLabel"]));
            Assert.All(logs, l => Assert.Equal("ERROR", (string)l["level"]));
            Assert.All(logs, l => Assert.Equal("officeaddin.error", (string)l["message"]));
            Assert.Equal("doc 7", (string)logs[1]["extra"]["additionalInfo"]);
            Assert.Equal(JTokenType.Null, logs[0]["extra"]["stackTrace"].Type);
            var crash = JObject.Parse(server.Received.Single(r => r.Path == "/felog-qa/crash").Body);
            Assert.Equal("officeaddin.crashed", (string)crash["message"]);
            Assert.Equal("FATAL", (string)crash["level"]);
            Assert.Equal(new[] { "officeaddin", "1.2.3", "qa" }, new[] { (string)crash["app"], (string)crash["version"], (string)crash["env"] });
            Assert.Equal("crash-1", (string)crash["extra"]["crashId"]);
            Assert.Equal("Word", (string)crash["extra"]["officeApplication"]);
        }

        [Fact]
        public async Task ACrashThatCannotBeSentFailsItsTask()
        {
            var felog = Felog("http://127.0.0.1:" + TrackingHttpServer.FreePort() + "/felog", out _);

            await Assert.ThrowsAnyAsync<Exception>(() => felog.SendDiagnostics("crash-2", "dump"));
        }

        [Fact]
        public void StatsAreBatchedByTypeAndNameIntoOneRequest()
        {
            IStatscClient stats = new StatscClient(server.BaseUrl + "stats", new DefaultHttpClient(), TimeSpan.FromMilliseconds(300));

            stats.Increment("addin.loaded", 1);
            stats.Timer("doc.open", 12.5);
            stats.Increment("addin.loaded", 2);

            var request = Received(StatscEndpoints.Service, 1).Single();
            Assert.Equal("GET", request.Method);
            var metrics = StatscEndpoints.Metrics(request);
            Assert.True(JToken.DeepEquals(JObject.Parse("{\"c\":{\"addin.loaded\":[1,2]},\"ms\":{\"doc.open\":[12.5]}}"), metrics), metrics.ToString());
            ((IDisposable)stats).Dispose();
        }

        [Fact]
        public void APingCarriesTheProductAndTheUsersSessionCookie()
        {
            IDapiClient dapi = new DapiTrackingClient(server.BaseUrl + "dapi", new DefaultHttpClient(), TimeSpan.FromMilliseconds(300));

            dapi.Ping("Office-Addin-Word", "token-1");

            var ping = Received(DapiEndpoints.Service, 1).Single();
            Assert.Equal("/dapi/ping", ping.Path);
            Assert.Contains("bramemex=token-1", ping.Headers["Cookie"]);
            Assert.Equal("Office-Addin-Word", (string)JObject.Parse(ping.Body)["gProduct"]);
            dapi.Dispose();
        }
    }
}
