using System.Collections.Generic;
using System.Text.Json.Serialization;


namespace Elvera.SDUI.Core
{
    /// <summary>
    /// Vertical root layout; serialized with a constant "column" type tag so the receiver can tell
    /// root kinds apart.
    /// </summary>
    public class RootColumn : Root
    {
        /// <summary>
        /// Read-only, so it is always written and never set from JSON input.
        /// </summary>
        [JsonPropertyName("type")]
        public string Type_ => "column";

        /// <summary>
        /// Children of this root column
        /// </summary>
        [JsonPropertyName("children")]
        public IList<Content> Children { get; set; }

        /// <summary>
        /// Root Column name
        /// </summary>
        [JsonPropertyName("name")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public string Name { get; set; }
    }
}
