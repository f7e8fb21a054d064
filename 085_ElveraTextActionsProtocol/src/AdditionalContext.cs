/*
 * Bundles extra context for invoke messages: a map of named JsonValue entries, plus an optional
 * backend blob and active editor id.
 */
using System.Text.Json.Serialization;
using System.Collections.Generic;
namespace Elvera.TextActions.Protocol {
    #region Classes
    public class AdditionalContext {
        [JsonPropertyName("extraProperties")]
        public IDictionary<string, JsonValue> ExtraProperties {get;set;}

        /// <summary>
        /// Omitted from output when null.
        /// </summary>
        [JsonPropertyName("backendBlob"), JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public BackendBlob BackendBlobOptional {get;set;}

        [JsonPropertyName("activeEditorId"), JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string ActiveEditorId {get;set;}
    }
    #endregion
}
