/*
 * Update payload carrying a revision number and Root tree for the SDUI root with the given id.
 */
using System.Text.Json.Serialization;
using Elvera.SDUI.Core;

namespace Elvera.Services.CoreApi.Models
{
    public class SDUIUpdate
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
        /// Omits MessageId and Rev; shows the root id and Sdui's own ToString.
        /// </summary>
        public override string ToString()
        {
            return $"SDUIUpdate {SduiRootId}: {Sdui}";
        }
    }
}
