// Stand-in for the Gnar event service: takes the batches that Elvera.Tracking.Gnar's GnarClient
// posts to <gnarUrl>/events (full events) and <gnarUrl>/lite (lite events).
using System;
using Newtonsoft.Json.Linq;

namespace TrackingServer
{
    public static class GnarEndpoints
    {
        public const string Service = "gnar";

        public static void Register(TrackingHttpServer server)
        {
            server.Map(Service, "POST", "events", TakeBatch);
            server.Map(Service, "POST", "lite", TakeBatch);
        }

        /// <summary>A batch is an object whose "events" array holds objects that each name their event.</summary>
        private static Reply TakeBatch(ReceivedRequest request)
        {
            var events = JObject.Parse(request.Body)["events"] as JArray;
            if (events == null)
                return new Reply(400, "{\"error\":\"no events array\"}");
            foreach (var e in events)
            {
                if (e.Type != JTokenType.Object || e["eventName"] == null)
                    return new Reply(400, "{\"error\":\"event without eventName\"}");
            }
            return new Reply(200, "{}");
        }
    }
}
