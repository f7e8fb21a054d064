/*
 * Describes a root element that System.Text.Json writes with type "strongAlertRef", holding one
 * child content, a list of alert ids and the actions serialized under "onEmpty".
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;


namespace Elvera.SDUI.Core
{

    public class RootStrongAlertRef : Root
    {
        /// <summary>
        /// Get-only, so it is always written as "strongAlertRef" and is not set when reading JSON.
        /// </summary>
        [JsonPropertyName("type")]
        public string Type_ => "strongAlertRef";

        /// <summary>
        /// Single child of this root element
        /// </summary>
        [JsonPropertyName("child")]
        public Content Child { get; set; }

        [JsonPropertyName("alertIds")]
        public IList<string> AlertIds { get; set; }

        [JsonPropertyName("onEmpty")]
        public Actions OnEmpty { get; set; }
    }
}
