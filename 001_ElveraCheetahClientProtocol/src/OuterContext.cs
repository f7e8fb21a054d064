using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol
{
    // Context for current text field.
    public class OuterContext
    {
        /// <summary>
        /// All fields are left out when null, so an empty context writes as an empty object.
        /// </summary>
        [JsonPropertyName("pageIdHash")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public string PageIdHash { get; set; }

        /// <summary>
        /// Title of the page
        /// </summary>
        [JsonPropertyName("title")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public string Title { get; set; }

        /// <summary>
        /// Map of person type (sender, receiver, assignee etc.) to list of names.
        /// </summary>
        [JsonPropertyName("people")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public IDictionary<string, IList<string>> People { get; set; }

        /// <summary>
        /// Items of extra context.
        /// </summary>
        [JsonPropertyName("items")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public IList<OuterContextItem> Items { get; set; }
    }

    public class OuterContextItem
    {
        [JsonPropertyName("text")]
        public string Text { get; set; }

        [JsonPropertyName("title")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public string Title { get; set; }

        /// <summary>
        /// Same shape as the page-level people map: person type to a list of names.
        /// </summary>
        [JsonPropertyName("people")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public IDictionary<string, IList<string>> People { get; set; }
    }
}
