using System.Text.Json.Serialization;

namespace Elvera.TrustedRewrite.Protocol
{
    /// <summary>
    /// Definition: Json
    /// </summary>
    public class Json
    {

        /// <summary>
        /// Definition: Json
        /// </summary>
        [JsonPropertyName("value")]
        public string Value { get; set; }
    }
}
