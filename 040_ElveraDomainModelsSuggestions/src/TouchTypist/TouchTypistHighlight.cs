/*
 * A text span given by start and end offsets, written to JSON under the short keys "s" and "e".
 */
using System.Text.Json.Serialization;

namespace Elvera.Domain.Models.Suggestions.TouchTypist {
    public struct TouchTypistHighlight {
        [JsonPropertyName("s")]
        public int Start { get; set; }

        [JsonPropertyName("e")]
        public int End { get; set; }

        /// <summary>
        /// Moves both ends by the same amount, so the width stays the same: 2..5 with offset 4
        /// gives 6..9.
        /// </summary>
        public TouchTypistHighlight Offset(int offset) => new TouchTypistHighlight {
            Start = Start + offset,
            End = End + offset,
        };
    }
}
