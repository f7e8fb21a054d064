/*
 * Add payload pairing an SDUI root id and revision with its Root tree.
 */
using System.Text.Json.Serialization;
using Elvera.SDUI.Core;

namespace Elvera.Services.CoreApi.Models
{
    public class SDUIAdd
    {
        [JsonPropertyName("messageId")]
        public string MessageId;

        [JsonPropertyName("rev")]
        public int Rev;

        [JsonPropertyName("sduiRootId")]
        public string SduiRootId;

        [JsonPropertyName("sdui")]
        public Root Sdui;

        /// <summary>
        /// Text omits MessageId and Rev, showing the root id and Sdui's own ToString.
        /// </summary>
        public override string ToString()
        {
            return $"SDUIAdd {SduiRootId}: {Sdui}";
        }
    }
}
