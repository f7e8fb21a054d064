using System.Runtime.Serialization;

namespace Elvera.WebUI.ConnectorHostShared;

public enum ListAttribute
{
    /// <summary>
    /// Values are implicit: Number is 0, so default(ListAttribute) is Number.
    /// </summary>
    [EnumMember(Value = "number")] Number,
    [EnumMember(Value = "bullet")] Bullet
}
