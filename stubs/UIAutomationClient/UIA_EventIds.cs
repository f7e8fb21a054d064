// Stand-in for the Windows host API: UI Automation's COM interop (UIAutomationClient), which this
// machine lacks; the members the desktop app calls, served by UIAutomationClient.StandIn.
namespace UIAutomationClient
{
    public static class UIA_EventIds
    {
        public const int UIA_StructureChangedEventId = 20002;
        public const int UIA_AutomationPropertyChangedEventId = 20004;
        public const int UIA_AutomationFocusChangedEventId = 20005;
        public const int UIA_Text_TextChangedEventId = 20015;
    }
}
