/*
 * Holds two integers, start and end, both always written to JSON.
 */
using System.Text.Json.Serialization;
namespace Elvera.TextActions.Protocol {
    #region Classes
    public class Range_ {
        [JsonPropertyName("start")]
        public int Start {get;set;}

        [JsonPropertyName("end")]
        public int End {get;set;}
    }
    #endregion
}
