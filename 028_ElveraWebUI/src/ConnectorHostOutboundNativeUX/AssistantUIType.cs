namespace Elvera.WebUI.ConnectorHostOutboundNativeUX;

/// <summary>
/// Which assistant the page asks to open; the wire values are the ones the assistant metrics label
/// "shortForm" and "longForm".
/// </summary>
public enum AssistantUIType
{
    [System.Runtime.Serialization.EnumMember(Value = "shortForm")]
    ShortForm,
    [System.Runtime.Serialization.EnumMember(Value = "longForm")]
    LongForm,
}
