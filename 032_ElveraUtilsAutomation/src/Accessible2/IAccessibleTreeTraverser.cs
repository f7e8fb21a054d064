/*
 * Contract for walking IAccessible2 trees downward, once per key, or upward through parents,
 * calling an AccessibleAction delegate on each visited element.
 */
using System.Threading.Tasks;
using IAccessible2Lib;

namespace Elvera.Utils.Automation.Accessible2;

public delegate void AccessibleAction(IAccessible2 accessible);

public interface IAccessibleTreeTraverser
{
    Task TraverseAsync(IAccessible2 accessible, AccessibleAction accessibleAction);
    Task TraverseOnceAsync(IAccessible2 accessible, AccessibleAction accessibleAction, object singleTimeTraversalCorrelationKey);
    void TraverseParents(IAccessible2 accessible, AccessibleAction accessibleAction);
}
