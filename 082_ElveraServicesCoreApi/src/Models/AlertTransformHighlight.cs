using Elvera.Services.CoreApi.Utils;
using Newtonsoft.Json;

namespace Elvera.Services.CoreApi.Models
{
    /// <summary>
    /// Represents a highlight for given alert.
    /// </summary>
    public struct AlertTransformHighlight : ITextRange
    {
        /// <summary>
        /// Gets or sets the highlight start offset in the document.
        /// </summary>
        /// <value>
        /// The start offset.
        /// </value>
        [JsonProperty("s")] public int Start { get; set; }

        /// <summary>
        /// Gets or sets the highlight end offset in the document.
        /// </summary>
        /// <value>
        /// The end offset.
        /// </value>
        [JsonProperty("e")] public int End { get; set; }

        /// <summary>
        /// Gets or sets the type of this highlight.
        /// </summary>
        /// <value>
        /// The highlight type.
        /// </value>
        [JsonProperty] public AlertTransformHighlightType Type { get; set; }
    }
}
