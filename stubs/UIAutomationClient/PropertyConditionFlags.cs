// Stand-in for the Windows host API: UI Automation's COM interop (UIAutomationClient), which this
// machine lacks; the members the desktop app calls, served by UIAutomationClient.StandIn.
using System;

namespace UIAutomationClient
{
    [Flags]
    public enum PropertyConditionFlags
    {
        PropertyConditionFlags_None = 0,
        PropertyConditionFlags_IgnoreCase = 1,
        PropertyConditionFlags_MatchSubstring = 2,
    }
}
