using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Threading.Tasks;
using Elvera.Http;
using Elvera.Tracking;
using Newtonsoft.Json.Linq;
using TrackingServer;
using Xunit;

namespace Elvera.Tests.Tracking
{
    /// <summary>MixpanelClient over its buffered track and engage APIs, pointed at the tracking stand-in.</summary>
    public class MixpanelClientTests : IDisposable
    {
        private readonly TrackingHttpServer server = new TrackingHttpServer(TrackingHttpServer.FreePort());

        public MixpanelClientTests()
        {
            server.Start();
        }

        public void Dispose()
        {
            server.Dispose();
        }

        private MixpanelClient Client(string token, TimeSpan? bufferTime = null)
        {
            return new MixpanelClient(token, "user-1",
                new BufferedMixpanelApi(new Uri(server.BaseUrl, "mixpanel/track/"), 50, new DefaultHttpClient(), TaskPoolScheduler.Default, bufferTime),
                new BufferedMixpanelApi(new Uri(server.BaseUrl, "mixpanel/engage/"), 50, new DefaultHttpClient(), TaskPoolScheduler.Default, bufferTime));
        }

        private List<JObject> Records(string path)
        {
            return server.Received.Where(r => r.Path == path).SelectMany(r => MixpanelEndpoints.Records(r)).Cast<JObject>().ToList();
        }

        [Fact]
        public async Task TrackRegisterIdentifyAndFlushSendTheBase64JsonForm()
        {
            using (var client = Client("token-1"))
            {
                client.Register(new Dictionary<string, object> { { "gProduct", "Office-Addin-Word" }, { "plan", "free" } });
                var opened = client.Track("G:Document_Opened", new Dictionary<string, object> { { "plan", "premium" }, { "words", 42 } });
                client.Identify("user-2");
                var closed = client.Track("G:Document_Closed");
                var profile = client.ProfileSetData(new Dictionary<string, object> { { "$email", "someone@example.com" } });

                Assert.True(await client.Flush());
                Assert.True(await opened);
                Assert.True(await closed);
                Assert.True(await profile);

                Assert.Contains(server.Received, r => r.Path == "/mixpanel/track/" && r.Headers["Content-Type"].StartsWith("application/x-www-form-urlencoded"));
                var events = Records("/mixpanel/track/");
                Assert.Equal(new[] { "G:Document_Opened", "G:Document_Closed" }, events.Select(e => (string)e["event"]));
                var first = events[0]["properties"];
                // Super properties, overridden by the event's own, then the fixed keys.
                Assert.Equal("Office-Addin-Word", (string)first["gProduct"]);
                Assert.Equal("premium", (string)first["plan"]);
                Assert.Equal(42, (int)first["words"]);
                Assert.Equal("token-1", (string)first["token"]);
                Assert.Equal("user-1", (string)first["distinct_id"]);
                Assert.InRange((long)first["time"], DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 60, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
                Assert.Equal("user-2", (string)events[1]["properties"]["distinct_id"]);
                Assert.Equal("free", (string)events[1]["properties"]["plan"]);

                var update = Records("/mixpanel/engage/").Single();
                Assert.Equal("token-1", (string)update["$token"]);
                Assert.Equal("user-2", (string)update["$distinct_id"]);
                Assert.Equal("someone@example.com", (string)update["$set"]["$email"]);
            }
        }

        [Fact]
        public async Task AProfileUpdateIsTimedInUnixSeconds()
        {
            using (var client = Client("token-1"))
            {
                var profile = client.ProfileSetData(new Dictionary<string, object> { { "$name", "someone" } });
                Assert.True(await client.Flush());
                Assert.True(await profile);

                var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                Assert.InRange((long)Records("/mixpanel/engage/").Single()["$time"], now - 60, now);
            }
        }

        [Fact]
        public async Task AFlushRightAfterTheStartIsNotLost()
        {
            // With an hour's buffer time only the explicit flush can close the batch.
            using (var client = Client("token-1", TimeSpan.FromHours(1)))
            {
                var flushed = client.Flush();
                Assert.Same(flushed, await Task.WhenAny(flushed, Task.Delay(TimeSpan.FromSeconds(30))));
            }
        }

        [Fact]
        public async Task ABatchTheServiceDoesNotAnswerOneToIsSentAgainAndItsTasksWait()
        {
            using (var client = Client(null))
            {
                var tracked = client.Track("G:Document_Opened");
                var flushed = client.Flush();

                await Task.Delay(2500);

                var posts = server.Received.Where(r => r.Path == "/mixpanel/track/").ToList();
                Assert.True(posts.Count >= 2, "posts: " + posts.Count);
                Assert.All(posts, p => Assert.Equal(posts[0].Body, p.Body));
                Assert.False(tracked.IsCompleted);
                Assert.False(flushed.IsCompleted);
            }
        }
    }
}
