/*
 * Declares the inbound calls that apply, remove, show or scroll to alerts, together with the enums
 * that describe alert visibility, feed form and removal reason.
 */
namespace Elvera.WebUI.ConnectorHostInboundAlerts;

/// <summary>
/// Each member's EnumMember value gives its wire string; for example, Emphasized is "emphasized".
/// The implicit numbers run 0 to 2 in declaration order, so the zero default is Hidden.
/// </summary>
public enum AlertVisibility
{
    [System.Runtime.Serialization.EnumMember(Value = "hidden")]
    Hidden,
    [System.Runtime.Serialization.EnumMember(Value = "visible")]
    Visible,
    [System.Runtime.Serialization.EnumMember(Value = "emphasized")]
    Emphasized,
}

public enum FeedForm
{
    [System.Runtime.Serialization.EnumMember(Value = "shortForm")]
    ShortForm,
    [System.Runtime.Serialization.EnumMember(Value = "longForm")]
    LongForm,
}

public interface IConnectorHostInboundAlerts
{
    System.Threading.Tasks.Task ApplyAlerts(ApplyAlertsRequest request);
    System.Threading.Tasks.Task RemoveAlerts(RemoveAlertsRequest request);
    System.Threading.Tasks.Task SetAlertsVisibility(SetAlertsVisibilityRequest request);
    System.Threading.Tasks.Task UpdateAlertsVisibility(UpdateAlertsVisibilityRequest request);
    System.Threading.Tasks.Task ScrollAlertIntoView(ScrollAlertIntoViewRequest request);
}

public enum RemovalReason
{
    [System.Runtime.Serialization.EnumMember(Value = "alertApplied")]
    AlertApplied,
    [System.Runtime.Serialization.EnumMember(Value = "other")]
    Other,
}
