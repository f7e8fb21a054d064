// Stand-in for the Mixpanel ingestion API: takes the batches that Elvera.Tracking's
// BufferedMixpanelApi posts to <base>/track/ and <base>/engage/ as a form field "data" holding a
// base64 JSON array. Like the service, it answers 200 with "1" when every record is well formed
// and "0" otherwise.
using System;
using System.Text;
using Newtonsoft.Json.Linq;

namespace TrackingServer
{
    public static class MixpanelEndpoints
    {
        public const string Service = "mixpanel";

        public static void Register(TrackingHttpServer server)
        {
            server.Map(Service, "POST", "track", request => Answer(request, IsTrackRecord));
            server.Map(Service, "POST", "engage", request => Answer(request, IsEngageRecord));
        }

        /// <summary>The records of a request: the decoded "data" field, or null when it is not a base64 JSON array.</summary>
        public static JArray Records(ReceivedRequest request)
        {
            try
            {
                FormFields.Parse(request.Body).TryGetValue("data", out var data);
                return JToken.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(data ?? ""))) as JArray;
            }
            catch (FormatException)
            {
                return null;
            }
            catch (Newtonsoft.Json.JsonException)
            {
                return null;
            }
        }

        private static Reply Answer(ReceivedRequest request, Func<JObject, bool> wellFormed)
        {
            var records = Records(request);
            var ok = records != null && records.Count > 0;
            if (ok)
            {
                foreach (var record in records)
                    ok &= record is JObject o && wellFormed(o);
            }
            return new Reply(200, ok ? "1" : "0", "text/plain");
        }

        /// <summary>An event: its name, and properties carrying the project token and the user's distinct id.</summary>
        private static bool IsTrackRecord(JObject record)
        {
            return record["event"]?.Type == JTokenType.String
                && record["properties"] is JObject properties
                && HasText(properties["token"])
                && properties["distinct_id"] != null;
        }

        /// <summary>A profile update: the project token, the user's distinct id and one operation such as $set.</summary>
        private static bool IsEngageRecord(JObject record)
        {
            return HasText(record["$token"])
                && record["$distinct_id"] != null
                && record.Count > 3;
        }

        private static bool HasText(JToken token) => token?.Type == JTokenType.String && ((string)token).Length > 0;
    }
}
