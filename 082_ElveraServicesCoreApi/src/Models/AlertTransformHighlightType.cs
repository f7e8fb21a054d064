/*
 * Highlight kinds named "main" and "focus" in JSON; unrecognised strings become Both through
 * TolerantEnumConverter.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;
using Elvera.Common.Serialization.Json;

namespace Elvera.Services.CoreApi.Models
{
    [JsonConverter(typeof(TolerantEnumConverter))]
    public enum AlertTransformHighlightType
    {
        [EnumMember(Value = "main")] Main,
        [EnumMember(Value = "focus")] Focus,
        /// <summary>
        /// Marked as the converter's fallback value.
        /// </summary>
        [EnumDefault] Both,
    }
}
