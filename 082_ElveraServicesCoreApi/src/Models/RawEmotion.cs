using Elvera.Services.CoreApi.Enums;
using Newtonsoft.Json;

namespace Elvera.Services.CoreApi.Models
{
    /// <summary>
    /// One tone the service detected in the text, with its confidence between 0 and 1.
    /// </summary>
    public class RawEmotion
    {
        [JsonProperty] public string Name { get; private set; }

        [JsonProperty] public string Emoji { get; private set; }

        [JsonProperty] public float Confidence { get; private set; }

        [JsonProperty] public BrandToneLabel BrandToneLabel { get; private set; }
    }
}
