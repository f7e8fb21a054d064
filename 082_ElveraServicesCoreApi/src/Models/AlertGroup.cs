using Elvera.Common.Serialization.Json;
using Newtonsoft.Json;

namespace Elvera.Services.CoreApi.Models
{
    /// <summary>
    /// The writing goal an alert belongs to, read from the alert's "group"; names are matched
    /// case-insensitively and any other value reads as Other.
    /// </summary>
    [JsonConverter(typeof(TolerantEnumConverter))]
    public enum AlertGroup
    {
        Correctness,
        Clarity,
        Engagement,
        Delivery,
        [EnumDefault] Other,
    }
}
