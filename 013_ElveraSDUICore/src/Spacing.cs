using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
    /// <summary>
    /// The amount to offset a given edge of a component.
    /// </summary>
    public class Spacing
    {
        /// <summary>
        /// A missing edge keeps the default Space value, D0, the first member, which means no
        /// space.
        /// </summary>
        [JsonPropertyName("top")]
        public Space Top { get; set; }

        [JsonPropertyName("right")]
        public Space Right { get; set; }

        [JsonPropertyName("bottom")]
        public Space Bottom { get; set; }

        [JsonPropertyName("left")]
        public Space Left { get; set; }
    }
}
