// Stand-in for the stats (statsd over HTTP) service: takes the GET <statsUrl>?json=... that
// Elvera.Tracking.Statsc's StatscClient sends, whose JSON holds one object per statsd type
// (c, g, h, ms, s) mapping each metric's name to its values.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace TrackingServer
{
    public static class StatscEndpoints
    {
        public const string Service = "statsc";

        private static readonly string[] Types = { "c", "g", "h", "ms", "s" };

        public static void Register(TrackingHttpServer server)
        {
            server.Map(Service, "GET", "stats", TakeMetrics);
        }

        /// <summary>The metrics of a request, or null when its "json" field is not an object.</summary>
        public static JObject Metrics(ReceivedRequest request)
        {
            FormFields.Parse(request.Query).TryGetValue("json", out var json);
            return json == null ? null : JToken.Parse(json) as JObject;
        }

        private static Reply TakeMetrics(ReceivedRequest request)
        {
            var metrics = Metrics(request);
            var wellFormed = metrics != null && metrics.Properties().All(type =>
                Types.Contains(type.Name) && type.Value is JObject byName && byName.Properties().All(values =>
                    values.Value is JArray array && array.All(v => v.Type == JTokenType.Integer || v.Type == JTokenType.Float)));
            return wellFormed ? new Reply(200, "{}") : new Reply(400, "{\"error\":\"not statsd json\"}");
        }
    }
}
