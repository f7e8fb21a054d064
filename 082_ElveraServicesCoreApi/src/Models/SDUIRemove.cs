/*
 * Removal payload identifying an SDUI root by id; ToString prints only that id, omitting
 * MessageId.
 */
using System.Text.Json.Serialization;

namespace Elvera.Services.CoreApi.Models
{
    public class SDUIRemove
    {
        [JsonPropertyName("messageId")]
        public string MessageId;

        [JsonPropertyName("sduiRootId")]
        public string SduiRootId;

        public override string ToString()
        {
            return $"SDUIRemove {SduiRootId}";
        }
    }
}
