/*
 * Walks an IAccessible2 tree and calls a callback on each element. It can walk upward through
 * accParent links, or downward depth-first, where a node's action runs before its children and the
 * children come from the injected children provider. The downward walk runs inside Task.Run, and
 * siblings are awaited one after another. The once-only variant records the hash code of a
 * caller-supplied key in a list shared by every call on this instance, so a key that repeats skips
 * the walk.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using IAccessible2Lib;

namespace Elvera.Utils.Automation.Accessible2;

public class AccessibleTreeTraverser: IAccessibleTreeTraverser
{
    /// <summary>
    /// Stores hash codes rather than keys, so two different keys with equal hash codes count as the
    /// same traversal.
    /// </summary>
    private List<int> _completedTraversals = new List<int>();
    private readonly Interfaces.IAccessibleChildrenProvider _childrenProvider;

    public AccessibleTreeTraverser(): this(new AccessibleChildrenProvider())
    {
    }

    public AccessibleTreeTraverser(Interfaces.IAccessibleChildrenProvider childrenProvider)
    {
        _childrenProvider = childrenProvider;
    }

    public void TraverseParents(IAccessible2 accessible, AccessibleAction accessibleAction)
    {
        while (accessible != null)
        {
            accessibleAction?.Invoke(accessible);
            accessible = accessible.accParent as IAccessible2;
        }
    }

    public async Task TraverseOnceAsync(IAccessible2 accessible, AccessibleAction accessibleAction,
        object singleTimeTraversalCorrelationKey)
    {
        // A null key throws here, before anything is recorded.
        var correlationKeyHashCode = singleTimeTraversalCorrelationKey.GetHashCode();

        if (_completedTraversals.Contains(correlationKeyHashCode))
        {
            return;
        }

        // The key is recorded before the walk starts, so a second call with the same key made
        // while the first walk is still running returns at once, and a walk that throws still
        // counts as done.
        _completedTraversals.Add(correlationKeyHashCode);
        await TraverseAsync(accessible, accessibleAction);
    }

    public async Task TraverseAsync(IAccessible2 accessible, AccessibleAction accessibleAction)
    {
        if (accessible == null)
        {
            return;
        }

        await Task.Run(async () =>
        {
            accessibleAction?.Invoke(accessible);

            if (accessible.accChildCount <= 0)
            {
                return;
            }

            var children = _childrenProvider.GetChildren(accessible);

            foreach (var child in children)
            {
                await TraverseAsync(child, accessibleAction);
            }
        });
    }
}
