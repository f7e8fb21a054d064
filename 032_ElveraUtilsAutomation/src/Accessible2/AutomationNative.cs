/*
 * Instance wrapper that passes both calls unchanged to the static oleacc.dll wrappers, so callers
 * can depend on IAutomationNative and swap in a substitute.
 */
using IAccessible2Lib;

namespace Elvera.Utils.Automation.Accessible2;

public class AutomationNative: IAutomationNative
{
    public const int CHILDID_SELF = 0;

    public IAccessible AccessibleObjectFromEvent(System.IntPtr hwnd, int dwObjectID, int dwChildID, out object pvarChild)
    {
        return AutomationNativeStatic.AccessibleObjectFromEvent(hwnd, dwObjectID, dwChildID, out pvarChild);
    }

    public object[] AccessibleChildren(IAccessible paccContainer, int iChildStart, int cChildren, out int pcObtained)
    {
        return AutomationNativeStatic.AccessibleChildren(paccContainer, iChildStart, cChildren, out pcObtained);
    }
}
