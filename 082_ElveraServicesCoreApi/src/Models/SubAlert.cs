using Newtonsoft.Json;

namespace Elvera.Services.CoreApi.Models
{
    /// <summary>
    /// One range of a multi-range alert, with its own label and transform.
    /// </summary>
    public class SubAlert
    {
        [JsonProperty] public string Label { get; private set; }

        [JsonProperty] public string HighlightText { get; private set; }

        [JsonProperty("transformJson")] public AlertTransform? Transform { get; private set; }
    }
}
