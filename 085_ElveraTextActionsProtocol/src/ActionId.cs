/*
 * Wraps one string identifier, read and written as the JSON property id.
 */
using System.Text.Json.Serialization;
namespace Elvera.TextActions.Protocol {
    #region Classes
    public class ActionId {
        [JsonPropertyName("id")]
        public string Id {get;set;}
    }
    #endregion
}
