/*
 * Enum read as "on" or "off" in JSON; any unrecognised string falls back to None, which is marked
 * EnumDefault.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;
using Elvera.Common.Serialization.Json;

namespace Elvera.Services.CoreApi.Enums
{
    [JsonConverter(typeof(TolerantEnumConverter))]
    public enum BrandToneLabel
    {
        [EnumDefault] None,
        [EnumMember(Value = "on")] On,
        [EnumMember(Value = "off")] Off,
    }
}
