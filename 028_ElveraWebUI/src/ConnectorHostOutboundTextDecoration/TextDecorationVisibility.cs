namespace Elvera.WebUI.ConnectorHostOutboundTextDecoration;

/// <summary>
/// Visibility of one alert's text decoration, with the same wire values as the alerts contract's
/// AlertVisibility.
/// </summary>
public enum TextDecorationVisibility
{
    [System.Runtime.Serialization.EnumMember(Value = "hidden")]
    Hidden,
    [System.Runtime.Serialization.EnumMember(Value = "visible")]
    Visible,
    [System.Runtime.Serialization.EnumMember(Value = "emphasized")]
    Emphasized,
}
