using System.Linq;
using Elvera.Utils.Automation.Accessible2.Interfaces;
using IAccessible2Lib;

namespace Elvera.Utils.Automation.Accessible2;

/// <summary>
/// Lists an element's direct children as IAccessible2, dropping any child that is not one.
/// </summary>
public class AccessibleChildrenProvider: IAccessibleChildrenProvider
{
    private readonly IAutomationNative _automationNative;

    public AccessibleChildrenProvider(): this(new AutomationNative())
    {
    }

    public AccessibleChildrenProvider(IAutomationNative automationNative)
    {
        _automationNative = automationNative;
    }

    public IAccessible2[] GetChildren(IAccessible2 element)
    {
        var count = element.accChildCount;

        // A zero or negative count skips the native call, which would otherwise get an empty
        // buffer.
        if (count <= 0)
        {
            return System.Array.Empty<IAccessible2>();
        }

        // Children that are plain child ids or lack IAccessible2 are dropped by the OfType filter,
        // not raised as exceptions.
        return _automationNative.AccessibleChildren(element, iChildStart: 0, count, out _)
            .OfType<IAccessible2>()
            .ToArray();
    }
}
