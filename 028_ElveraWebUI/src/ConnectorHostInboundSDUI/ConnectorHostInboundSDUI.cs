/*
 * Declares the inbound calls for server-driven UI actions (applying alerts, upgrading to premium
 * and opening ElveraGo), plus the entry points that an open request can name.
 */
namespace Elvera.WebUI.ConnectorHostInboundSDUI;

public interface IConnectorHostInboundSDUI
{
    /// <summary>
    /// IConnectorHostInboundAlerts also has a method named ApplyAlerts, but this one takes
    /// SDUIApplyAlertsRequest. A class implementing both interfaces therefore gets two overloads,
    /// chosen by parameter type.
    /// </summary>
    System.Threading.Tasks.Task ApplyAlerts(SDUIApplyAlertsRequest request);
    System.Threading.Tasks.Task UpgradeToPremium(SDUIUpgradeToPremiumRequest request);
    System.Threading.Tasks.Task OpenElveraGo(SDUIOpenElveraGoRequest request);
}

public enum SDUIElveraGoEntryPoint
{
    [System.Runtime.Serialization.EnumMember(Value = "ideation")]
    Ideation,
    [System.Runtime.Serialization.EnumMember(Value = "quickReply")]
    QuickReply,
    [System.Runtime.Serialization.EnumMember(Value = "quickRewrite")]
    QuickRewrite,
    [System.Runtime.Serialization.EnumMember(Value = "rewrite")]
    Rewrite,
    [System.Runtime.Serialization.EnumMember(Value = "pushRewrite")]
    PushRewrite,
}
