/*
 * Declares the inbound calls that drive native host UI: the settings dialog, context menu,
 * permission prompts, document error actions, the legacy assistant, revision-assistant state and
 * uphooks. It also declares the enums that these requests use.
 */
namespace Elvera.WebUI.ConnectorHostInboundNativeUX;

/// <summary>
/// This enum has a single member, so "extensionRequired" is its only wire value.
/// </summary>
public enum DocumentErrorStateAction
{
    [System.Runtime.Serialization.EnumMember(Value = "extensionRequired")]
    ExtensionRequired,
}

public interface IConnectorHostInboundNativeUX
{
    System.Threading.Tasks.Task OpenSettingsDialog(OpenSettingsDialogRequest request);
    System.Threading.Tasks.Task ShowContextMenu(ShowContextMenuRequest request);
    System.Threading.Tasks.Task RequestUserPermissions(RequestUserPermissionsRequest request);
    System.Threading.Tasks.Task DocumentErrorStateAction(DocumentErrorStateActionRequest request);
    System.Threading.Tasks.Task OpenLegacyAssistant(OpenLegacyAssistantRequest request);
    System.Threading.Tasks.Task RevisionAssistantStateDidChange(RevisionAssistantStateDidChangeRequest request);
    System.Threading.Tasks.Task ExecuteUphook(ExecuteUphookRequest request);
}

public enum LegacyAssistantPanel
{
    [System.Runtime.Serialization.EnumMember(Value = "revision")]
    Revision,
}

public enum OpenLegacyAssistantSource
{
    /// <summary>
    /// The member name keeps the wire string's underscores and changes only the first letter's
    /// case.
    /// </summary>
    [System.Runtime.Serialization.EnumMember(Value = "aaa_quick_actions")]
    Aaa_quick_actions,
}

/// <summary>
/// The numbers follow declaration order, so the zero default is Open.
/// </summary>
public enum RevisionAssistantState
{
    [System.Runtime.Serialization.EnumMember(Value = "open")]
    Open,
    [System.Runtime.Serialization.EnumMember(Value = "closed")]
    Closed,
    [System.Runtime.Serialization.EnumMember(Value = "disabled")]
    Disabled,
    [System.Runtime.Serialization.EnumMember(Value = "hidden")]
    Hidden,
    /// <summary>
    /// The member name is written in capitals but its wire string is "ruleClosed". The wire string
    /// comes from the EnumMember value, not from the member name.
    /// </summary>
    [System.Runtime.Serialization.EnumMember(Value = "ruleClosed")]
    RULE_CLOSED,
}

public enum UserPermissions
{
    [System.Runtime.Serialization.EnumMember(Value = "accessibility")]
    Accessibility,
}
