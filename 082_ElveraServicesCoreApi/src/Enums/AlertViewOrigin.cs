/*
 * Enumerates the two origins of an alert view, each tagged with an EnumMember string for
 * serialization.
 */
using Elvera.Common.Serialization.Json;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Elvera.Services.CoreApi.Enums
{

    [JsonConverter(typeof(TolerantEnumConverter))]
    public enum AlertViewOrigin
    {
        /// <summary>
        /// The EnumMember string here does not match the member name Assistant.
        /// </summary>
        [EnumMember(Value = "sidebar-strict")]
        Assistant,

        [EnumMember(Value = "hover")]
        Hover
    }

}
