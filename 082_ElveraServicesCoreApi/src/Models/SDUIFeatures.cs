/*
 * Describes supported SDUI schema, protocol version and components; values are set once in the
 * constructor and serialized by Newtonsoft.Json.
 */
using Newtonsoft.Json;

namespace Elvera.Services.CoreApi.Models
{
    public class SDUIFeatures
    {
        public SDUIFeatures(string dslSchema, string protocolVersion, string[] supportedComponents)
        {
            this.DslSchema = dslSchema;
            this.ProtocolVersion = protocolVersion;
            this.SupportedComponents = supportedComponents;
        }

        [JsonProperty]
        public string DslSchema { get; }

        /// <summary>
        /// Serialized under the name protocol instead of the property name.
        /// </summary>
        [JsonProperty("protocol")]
        public string ProtocolVersion { get; }

        [JsonProperty]
        public string[] SupportedComponents { get; }
    }
}
