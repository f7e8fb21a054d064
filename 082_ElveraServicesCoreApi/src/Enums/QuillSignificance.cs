using Newtonsoft.Json;
using System.Runtime.Serialization;
using Elvera.Common.Serialization.Json;

namespace Elvera.Services.CoreApi.Enums
{
    /// <summary>
    /// Describes types of significance.
    /// </summary>
    [JsonConverter(typeof(TolerantEnumConverter))]
    public enum QuillSignificance
    {
        /// <summary>
        /// Normal block.
        /// </summary>
        [EnumMember(Value = "normal"), EnumDefault]
        Normal,

        /// <summary>
        /// Beginning of block.
        /// </summary>
        [EnumMember(Value = "main")]
        Main,

        /// <summary>
        /// Important block.
        /// </summary>
        [EnumMember(Value = "important")]
        Important
    }
}
