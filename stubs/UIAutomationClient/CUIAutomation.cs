// Stand-in for the Windows host API: UI Automation's COM interop (UIAutomationClient), which this
// machine lacks; the members the desktop app calls, served by UIAutomationClient.StandIn.
namespace UIAutomationClient
{
    /// <summary>
    /// The client's coclass interface; <see cref="CUIAutomationClass"/> is its class.
    /// </summary>
    public interface CUIAutomation : IUIAutomation
    {
    }
}
