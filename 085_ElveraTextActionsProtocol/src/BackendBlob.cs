/*
 * Pairs a string blob with an optional id; the id is omitted from output JSON when null, while
 * blob is always written.
 */
using System.Text.Json.Serialization;
namespace Elvera.TextActions.Protocol {
    #region Classes
    public class BackendBlob {
        [JsonPropertyName("blob")]
        public string Blob {get;set;}

        [JsonPropertyName("id"), JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string Id {get;set;}
    }
    #endregion
}
