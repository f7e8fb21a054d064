using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol
{
    // User state (available at the session start).
    public class UserState
    {
        [JsonPropertyName("settings")]
        public UserStateSettings Settings { get; set; }

        [JsonPropertyName("usage")]
        public Usage Usage { get; set; }

        /// <summary>
        /// Number of recent history cards the user has interacted with. The actual content of those history cards will arrive in a separate REST API call.
        /// </summary>
        [JsonPropertyName("historyItems")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public int? HistoryItems { get; set; }
    }

    /// <summary>
    /// Both flags are plain bools, so missing JSON fields read as false.
    /// </summary>
    public class UserStateSettings
    {
        [JsonPropertyName("inlineQuickReplyEnabled")]
        public bool InlineQuickReplyEnabled { get; set; }

        [JsonPropertyName("inlineRewriteEnabled")]
        public bool InlineRewriteEnabled { get; set; }
    }
}
