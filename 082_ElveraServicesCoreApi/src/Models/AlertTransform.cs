/*
 * Holds a context range plus highlight and alternative arrays, bound to JSON by field name.
 */
using Newtonsoft.Json;

namespace Elvera.Services.CoreApi.Models
{
    public struct AlertTransform
    {
        [JsonProperty] public AlertTransformContext Context;
        [JsonProperty] public AlertTransformHighlight[] Highlights;
        [JsonProperty] public AlertTransformAlternative[] Alternatives;
    }
}
