// Stand-in for the Windows host API: UI Automation's COM interop (UIAutomationClient), which this
// machine lacks; the members the desktop app calls, served by UIAutomationClient.StandIn.
namespace UIAutomationClient
{
    public static class UIA_ControlTypeIds
    {
        public const int UIA_EditControlTypeId = 50004;
        public const int UIA_TabItemControlTypeId = 50019;
        public const int UIA_ToolBarControlTypeId = 50021;
        public const int UIA_DocumentControlTypeId = 50030;
        public const int UIA_WindowControlTypeId = 50032;
        public const int UIA_PaneControlTypeId = 50033;
    }
}
