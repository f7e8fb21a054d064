/*
 * Abstraction over the two oleacc calls used here, so AccessibleChildrenProvider can receive a
 * substitute for AutomationNative.
 */
using IAccessible2Lib;

namespace Elvera.Utils.Automation.Accessible2;

public interface IAutomationNative
{
    IAccessible AccessibleObjectFromEvent(
        System.IntPtr hwnd,
        int dwObjectID,
        int dwChildID,
        out object pvarChild
    );

    object[] AccessibleChildren(IAccessible paccContainer, int iChildStart, int cChildren, out int pcObtained);
}
