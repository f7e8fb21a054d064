/*
 * Identifies a conversation by an id that is always written, with an optional title that is
 * omitted from output when null.
 */
using System.Text.Json.Serialization;
namespace Elvera.TextActions.Protocol {
    #region Classes
    public class Conversation {
        [JsonPropertyName("id")]
        public string Id {get;set;}

        [JsonPropertyName("title"), JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string Title {get;set;}
    }
    #endregion
}
