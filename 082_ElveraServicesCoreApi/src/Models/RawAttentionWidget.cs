/*
 * Attention widget messages read from JSON. JsonProperty lets the deserializer fill the private
 * setters.
 */
using Newtonsoft.Json;

namespace Elvera.Services.CoreApi.Models
{
    public class RawAttentionWidget
    {
        [JsonProperty]
        public string PredictionMessage { get; private set; }
        
        [JsonProperty]
        public string HeaderMessage { get; private set; }
    }
}
