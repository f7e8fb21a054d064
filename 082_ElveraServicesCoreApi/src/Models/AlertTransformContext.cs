using Newtonsoft.Json;
using Elvera.Services.CoreApi.Utils;

namespace Elvera.Services.CoreApi.Models
{
    /// <summary> The text range of the document that is modified. This is the area of the document that is used to generate the alerts. </summary>
    public struct AlertTransformContext : ITextRange
    {
        /// <summary> Start of the area of the document that is used to generate the alerts. </summary>
        [JsonProperty("s")] public int Start { get; set; }

        /// <summary> End of the area of the document that is used to generate the alerts. </summary>
        [JsonProperty("e")] public int End { get; set; }
    }
}
