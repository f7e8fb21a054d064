using Newtonsoft.Json;

namespace Elvera.Services.CoreApi.Models
{
    /// <summary>
    /// The alert's "extra_properties"; keys are snake_case like the object's own key.
    /// </summary>
    public class AlertExtraProperties
    {
        [JsonProperty("free_premium")] public string FreePremium { get; private set; }

        [JsonProperty("occasional_promotion")] public string OccasionalPromotion { get; private set; }
    }
}
