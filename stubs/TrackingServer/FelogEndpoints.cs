// Stand-in for the front-end log service: takes the records that Elvera.Tracking.Felog's
// FelogClient posts as JSON to <felogUrl>/log (info and error records) and <felogUrl>/crash.
using Newtonsoft.Json.Linq;

namespace TrackingServer
{
    public static class FelogEndpoints
    {
        public const string Service = "felog";

        public static void Register(TrackingHttpServer server)
        {
            server.Map(Service, "POST", "log", TakeRecord);
            server.Map(Service, "POST", "crash", TakeRecord);
        }

        /// <summary>A record is an object that names its app, level and message.</summary>
        private static Reply TakeRecord(ReceivedRequest request)
        {
            var record = JToken.Parse(request.Body) as JObject;
            if (record == null)
                return new Reply(400, "{\"error\":\"not an object\"}");
            foreach (var field in new[] { "app", "level", "message" })
            {
                if (record[field]?.Type != JTokenType.String)
                    return new Reply(400, "{\"error\":\"no " + field + "\"}");
            }
            return new Reply(200, "{}");
        }
    }
}
