using System.Runtime.Serialization;

namespace Elvera.WebUI.ConnectorHostShared;

public enum HeadingAttribute
{
    /// <summary>
    /// Each numeric value equals its heading level, so a level from 1 to 6 casts directly. Zero
    /// matches no member.
    /// </summary>
    [EnumMember(Value = "h1")] H1 = 1,
    [EnumMember(Value = "h2")] H2 = 2,
    [EnumMember(Value = "h3")] H3 = 3,
    [EnumMember(Value = "h4")] H4 = 4,
    [EnumMember(Value = "h5")] H5 = 5,
    [EnumMember(Value = "h6")] H6 = 6
}
