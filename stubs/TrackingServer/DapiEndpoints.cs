// Stand-in for the data API's usage ping: takes the POST <dapiUrl>/ping that
// Elvera.Tracking.Dapi's DapiTrackingClient sends, a JSON object naming the product, with the
// user's session cookie (bramemex).
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace TrackingServer
{
    public static class DapiEndpoints
    {
        public const string Service = "dapi";

        public static void Register(TrackingHttpServer server)
        {
            server.Map(Service, "POST", "ping", TakePing);
        }

        private static Reply TakePing(ReceivedRequest request)
        {
            request.Headers.TryGetValue("Cookie", out var cookies);
            var session = (cookies ?? "").Split(';').Select(c => c.Trim())
                .FirstOrDefault(c => c.StartsWith("bramemex=", StringComparison.Ordinal));
            if (session == null || session.Length == "bramemex=".Length)
                return new Reply(401, "{\"error\":\"no session\"}");
            var ping = JToken.Parse(request.Body) as JObject;
            if (ping?["gProduct"]?.Type != JTokenType.String)
                return new Reply(400, "{\"error\":\"no gProduct\"}");
            return new Reply(200, "{}");
        }
    }
}
