/*
 * Click-through modes; ToStringValue yields "legacy" or "zone-based" for these.
 */
using System.Runtime.Serialization;

namespace Elvera.Client.WebUI
{
    public enum WebUIClickThroughMode
    {
        [EnumMember(Value = "legacy")]      Legacy,
        [EnumMember(Value = "zone-based")]  ZoneBased,
    }
}
