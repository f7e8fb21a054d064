namespace Elvera.WebUI.ConnectorHostOutboundNativeUX;

/// <summary>
/// What made the assistant show: the members the desktop app's assistant states pass, with
/// camelCase wire values like the contract's other enums.
/// </summary>
public enum AssistantShowSource
{
    [System.Runtime.Serialization.EnumMember(Value = "userTriggered")]
    UserTriggered,
    [System.Runtime.Serialization.EnumMember(Value = "otherReason")]
    OtherReason,
    [System.Runtime.Serialization.EnumMember(Value = "keyboard")]
    Keyboard,
    [System.Runtime.Serialization.EnumMember(Value = "keyboardAccessibility")]
    KeyboardAccessibility,
    [System.Runtime.Serialization.EnumMember(Value = "shortcutHotkey")]
    ShortcutHotkey,
    [System.Runtime.Serialization.EnumMember(Value = "alertMainIcon")]
    AlertMainIcon,
    [System.Runtime.Serialization.EnumMember(Value = "gButton")]
    GButton,
    [System.Runtime.Serialization.EnumMember(Value = "gButtonAlertCount")]
    GButtonAlertCount,
    [System.Runtime.Serialization.EnumMember(Value = "activeButtonLeftClick")]
    ActiveButtonLeftClick,
}
