// Stand-in for the Windows host API: UI Automation's COM interop (UIAutomationClient), which this
// machine lacks; the members the desktop app calls, served by UIAutomationClient.StandIn.
namespace UIAutomationClient
{
    public enum StructureChangeType
    {
        StructureChangeType_ChildAdded = 0,
        StructureChangeType_ChildRemoved = 1,
        StructureChangeType_ChildrenReordered = 5,
    }
}
