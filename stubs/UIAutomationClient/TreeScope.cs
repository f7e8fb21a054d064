// Stand-in for the Windows host API: UI Automation's COM interop (UIAutomationClient), which this
// machine lacks; the members the desktop app calls, served by UIAutomationClient.StandIn.
using System;

namespace UIAutomationClient
{
    [Flags]
    public enum TreeScope
    {
        TreeScope_None = 0,
        TreeScope_Element = 1,
        TreeScope_Children = 2,
        TreeScope_Descendants = 4,
        TreeScope_Subtree = 7,
    }
}
