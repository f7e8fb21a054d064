/*
 * Two-value mode enum that Json.NET writes by name in camel case, so Full is serialized as "full".
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace Elvera.Utils.Automation.UIAutomation
{
    [JsonConverter(typeof(StringEnumConverter), typeof(CamelCaseNamingStrategy))]
    public enum ExtensionMode
    {
        Full = 0,
        Limited = 1,
    }
}
