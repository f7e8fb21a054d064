using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Elvera.Services.CoreApi.Messages
{
    /// <summary>
    /// A text-actions request ("text_actions:..."), a touch typist's message ("touch_typist:...") or an
    /// AI writing message ("cheetah:..."), written by its own protocol's serializer; the connection
    /// numbers it like every other message.
    /// </summary>
    public class TextActionMessage : CapiMessage
    {
        public TextActionMessage(JObject message)
        {
            message.Remove("id");
            Fields = message.Properties().ToDictionary(p => p.Name, p => p.Value);
        }

        [JsonExtensionData]
        public IDictionary<string, JToken> Fields { get; }
    }
}
