using System.Collections.Generic;
using System.Text.Json.Serialization;
using ActionDef = Elvera.DisposableCheetah.Protocol.ActionDef;

namespace Elvera.CheetahClient.Protocol
{
    /// <summary>
    /// The current context sent by the server with a result or a context change: its id, the
    /// actions it offers next, and the state the server wants back with an action on it.
    /// Unknown fields are skipped on reading.
    /// </summary>
    public class Context
    {
        [JsonPropertyName("id")]
        public string Id { get; set; }

        [JsonPropertyName("actions")]
        public IList<ActionDef> Actions { get; set; }

        [JsonPropertyName("stateBlob")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public string StateBlob { get; set; }
    }
}
