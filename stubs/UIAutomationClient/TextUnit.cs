// Stand-in for the Windows host API: UI Automation's COM interop (UIAutomationClient), which this
// machine lacks; the members the desktop app calls, served by UIAutomationClient.StandIn.
namespace UIAutomationClient
{
    public enum TextUnit
    {
        TextUnit_Character = 0,
        TextUnit_Format = 1,
        TextUnit_Word = 2,
        TextUnit_Line = 3,
        TextUnit_Paragraph = 4,
        TextUnit_Page = 5,
        TextUnit_Document = 6,
    }
}
