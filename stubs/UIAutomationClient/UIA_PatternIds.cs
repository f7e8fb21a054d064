// Stand-in for the Windows host API: UI Automation's COM interop (UIAutomationClient), which this
// machine lacks; the members the desktop app calls, served by UIAutomationClient.StandIn.
namespace UIAutomationClient
{
    public static class UIA_PatternIds
    {
        public const int UIA_ValuePatternId = 10002;
        public const int UIA_ScrollPatternId = 10004;
        public const int UIA_TextPatternId = 10014;
        public const int UIA_LegacyIAccessiblePatternId = 10018;
        public const int UIA_TextPattern2Id = 10024;
    }
}
