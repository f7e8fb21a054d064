using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol
{
    /// <summary>
    /// Half-open range: with start 2 and end 5, it covers characters 2, 3 and 4, a length of 3.
    /// </summary>
    public class TextRange
    {
        /// <summary>
        /// Beginning of edit range. Inclusive.
        /// </summary>
        [JsonPropertyName("start")]
        public int Start { get; set; }

        /// <summary>
        /// End of edit range. Not inclusive.
        /// </summary>
        [JsonPropertyName("end")]
        public int End { get; set; }
    }
}
