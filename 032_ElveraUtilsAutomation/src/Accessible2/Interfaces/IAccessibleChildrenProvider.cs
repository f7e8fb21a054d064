/*
 * Contract that returns the IAccessible2 children of one element as an array.
 */
using IAccessible2Lib;

namespace Elvera.Utils.Automation.Accessible2.Interfaces;

public interface IAccessibleChildrenProvider
{
    IAccessible2[] GetChildren(IAccessible2 element);
}
