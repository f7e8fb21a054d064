// Stand-in for the Windows host API: UI Automation's COM interop (UIAutomationClient), which this
// machine lacks; the members the desktop app calls, served by UIAutomationClient.StandIn.
namespace UIAutomationClient
{
    public interface IUIAutomationValuePattern
    {
        string CurrentValue { get; }

        void SetValue(string val);
    }
}
