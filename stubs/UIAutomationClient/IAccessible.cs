// Stand-in for the Windows host API: UI Automation's COM interop (UIAutomationClient), which this
// machine lacks; the members the desktop app calls, served by UIAutomationClient.StandIn.
using System.Runtime.InteropServices;

namespace UIAutomationClient
{
    /// <summary>
    /// MSAA's IAccessible as the UI Automation interop names it; a COM object that has it is cast
    /// to other interfaces by their ids, as a COM object is.
    /// </summary>
    [Guid("618736E0-3C3D-11CF-810C-00AA00389B71")]
    public interface IAccessible
    {
    }
}
