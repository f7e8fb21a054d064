using Newtonsoft.Json;

namespace Elvera.Services.CoreApi.Models
{
    /// <summary>
    /// How the alert's card is grouped: the outcome it counts toward.
    /// </summary>
    public class AlertCardLayout
    {
        [JsonProperty] public string Outcome { get; private set; }
    }
}
