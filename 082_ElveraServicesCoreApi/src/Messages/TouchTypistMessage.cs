using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Elvera.Services.CoreApi.Messages
{
    /// <summary>
    /// A message of the touch typist's protocol ("touch_typist:" actions) sent over the checking
    /// session's connection: its fields as the protocol writes them, with the connection's id.
    /// </summary>
    public class TouchTypistMessage : CapiMessage
    {
        public TouchTypistMessage(JObject fields)
        {
            fields.Remove("id");
            foreach (var field in fields)
            {
                Fields[field.Key] = field.Value;
            }
        }

        [JsonExtensionData]
        public IDictionary<string, JToken> Fields { get; } = new Dictionary<string, JToken>();
    }
}
