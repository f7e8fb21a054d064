/*
 * Text with a plain string and a Delta typed as object, so on read the delta stays an untyped JSON
 * value rather than a fixed model.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol
{
    /// <summary>
    /// AssistantInteractiveText comes from Definitions.
    /// </summary>
    public class Text : TextLike
    {
        [JsonPropertyName("plain")]
        public string Plain { get; set; }

        [JsonPropertyName("delta")]
        public object Delta { get; set; }
    }
}
