/*
 * Tallies alerts for one lens, split into free and premium counts, and serializes the tally to
 * JSON under the keys lensName, free and premium.
 */
using Elvera.AddIn.Interfaces;
using Newtonsoft.Json;

namespace Elvera.AddIn.Model
{
    class GroupedLensAlerts : IGroupedLensAlerts
    {
        public GroupedLensAlerts(string lensName, bool isFree)
        {
            LensName = lensName;
            // The constructor counts the first alert, so a new group totals one: isFree true gives
            // free 1 and premium 0.
            Free = isFree ? 1 : 0;
            Premium = isFree ? 0 : 1;
        }

        [JsonProperty(PropertyName = "lensName")]
        public string LensName { get; }

        [JsonProperty(PropertyName = "free")]
        public int Free { get; private set; }

        [JsonProperty(PropertyName = "premium")]
        public int Premium { get; private set; }

        public void Inc(bool isFree)
        {
            if (isFree)
            {
                Free++;
                return;
            }

            Premium++; 
        }

        public string ToJsonString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
