using System;
using System.Linq;
using System.Threading.Tasks;
using Elvera.Json;
using Elvera.Tracking.Gnar;
using Microsoft.FSharp.Core;
using Newtonsoft.Json.Linq;
using TrackingServer;
using Xunit;

namespace Elvera.Tests.Tracking
{
    public class GnarClientTests : IDisposable
    {
        private readonly TrackingHttpServer server = new TrackingHttpServer(TrackingHttpServer.FreePort());

        public GnarClientTests()
        {
            server.Start();
        }

        public void Dispose()
        {
            server.Dispose();
        }

        private static IGnarClient Client(Uri gnarUrl)
        {
            var environment = GnarClientEnvironment.createForNewInstance(ContainerId.deriveFromString("hardware-1"), "officeAddin", "1.2.3", true);
            return new GnarClient(environment, GnarConfig.FromBaseUrl(gnarUrl, "https://origin.example"));
        }

        private static async Task<bool> Flushed(IGnarClient client)
        {
            var flush = client.Flush();
            Assert.Same(flush, await Task.WhenAny(flush, Task.Delay(10000)));
            return flush.Result;
        }

        [Fact]
        public async Task EventsAreBatchedAndSentThenFlushCompletes()
        {
            var client = Client(new Uri(server.BaseUrl, "gnar/"));
            var user = FSharpOption<UserId>.Some(UserId.ofString("user-7"));
            client.Send(user, "doc/opened", FSharpOption<JsonObject>.Some(JsonObject.ofPairs(new[] { new System.Collections.Generic.KeyValuePair<string, JsonValue>("words", JsonValue.NewInteger(42)) })));
            client.Send(null, "doc/checked", "check", FSharpOption<string>.Some("document"), FSharpOption<string>.Some("d1"), null);
            client.SendLite(user, "ping", "ping", null, null, null);

            Assert.True(await Flushed(client));

            var gnar = server.Received.Where(r => r.Service == GnarEndpoints.Service).ToList();
            var full = gnar.Single(r => r.Path == "/gnar/events");
            var lite = gnar.Single(r => r.Path == "/gnar/lite");
            Assert.Equal("https://origin.example", full.Headers["Origin"]);
            var events = (JArray)JObject.Parse(full.Body)["events"];
            Assert.Equal(new[] { "doc/opened", "doc/checked" }, events.Select(e => (string)e["eventName"]));
            Assert.Equal("user-7", (string)events[0]["userId"]);
            Assert.Equal(42, (int)events[0]["words"]);
            Assert.Equal("d1", (string)events[1]["objectId"]);
            var liteEvent = JObject.Parse(lite.Body)["events"].Single();
            Assert.Equal("ping", (string)liteEvent["eventName"]);
            // One buffer, one batch id, and the client's ids on every event.
            var all = events.Concat(new[] { liteEvent }).ToList();
            Assert.Single(all.Select(e => (int)e["batchId"]).Distinct());
            Assert.All(all, e => Assert.Equal(client.Environment.ContainerId.AsString, (string)e["containerId"]));
            Assert.All(all, e => Assert.Equal(client.Environment.InstanceId.AsString, (string)e["instanceId"]));
            Assert.All(all, e => Assert.NotNull(e["timestamp"]));
        }

        [Fact]
        public async Task FlushReportsFailureWhenTheBatchCannotBeSent()
        {
            var client = Client(new Uri("http://127.0.0.1:" + TrackingHttpServer.FreePort() + "/gnar/"));
            client.Send(null, "doc/opened", null);

            Assert.False(await Flushed(client));
        }

        [Fact]
        public void ContainerAndInstanceIdsAreStableHexIdsOfTheirLength()
        {
            var container = ContainerId.deriveFromString("hardware-1");
            var instance = InstanceId.deriveFromString("session-1");

            Assert.Equal(container, ContainerId.deriveFromString("hardware-1"));
            Assert.Equal(instance, InstanceId.deriveFromString("session-1"));
            Assert.NotEqual(container, ContainerId.deriveFromString("hardware-2"));
            Assert.NotEqual(InstanceId.mkNew(), InstanceId.mkNew());
            Assert.Matches("^[0-9a-f]{12}$", container.AsString);
            Assert.Matches("^[0-9a-f]{8}$", instance.AsString);
            // Longer than one digest: still stable, and the later part is not a repeat of the first.
            var longHash = GnarHash.hashString(30, "hardware-1");
            Assert.Equal(longHash, GnarHash.hashString(30, "hardware-1"));
            Assert.Equal(30, longHash.Length);
            Assert.StartsWith(GnarHash.hashString(12, "hardware-1"), longHash);
            Assert.NotEqual(longHash.Substring(0, 10), longHash.Substring(20, 10));
        }
    }
}
