/*
 * Extension helpers on IAccessible2: fetching one child by index through AccessibleChildren,
 * parsing the attributes string with Accessible2AttributesParser, and walking the parent chain.
 * ParentElementList is lazy, and each enumeration starts again from the stored element. It yields
 * that element first, then each accParent that is also IAccessible2, and stops at the first parent
 * that is null or does not implement IAccessible2. OldestAncestor consumes that walk and keeps its
 * last element.
 */
using System.Collections;
using System.Collections.Generic;
using Elvera.Utils.Automation.Utils;
using IAccessible2Lib;

namespace Elvera.Utils.Automation.Accessible2.Extensions
{
    public static class Accessible2Extensions
    {
        public static IAccessible2 ChildAtIndex(this IAccessible2 accessible, int index)
        {
            if (accessible == null)
            {
                return null;
            }

            IAccessible2 result = null;
            var vchildren = AutomationNativeStatic.AccessibleChildren(
                accessible,
                iChildStart: index,
                cChildren: 1,
                out var obtainedCount
            );

            // A child is returned only when exactly one entry came back and it is an IAccessible2;
            // a plain child id or an index past the end gives null.
            if (vchildren != null && obtainedCount == 1 && vchildren.Length == 1 && vchildren[0] is IAccessible2 child)
            {
                result = child;
            }

            return result;
        }

        public static IEnumerable<KeyValuePair<string, string>> EnumerateAttributes(this IAccessible2 accessible)
        {
            // A null element throws here, because attributes is read directly.
            return Accessible2AttributesParser.EnumerateAttributes(accessible.attributes);
        }

        public static ParentElementList EnumerateWithAncestors(this IAccessible2 accessible)
        {
            return new ParentElementList(accessible);
        }

        public static IAccessible2 OldestAncestor(this IAccessible2 accessible)
        {
            // A null input makes the enumeration empty, so null comes back; an element with no
            // IAccessible2 parent returns itself, since the walk yields it first.
            var result = accessible;

            foreach (var ancestor in accessible.EnumerateWithAncestors())
            {
                result = ancestor;
            }

            return result;
        }

        public static Dictionary<string, string> ParseAttributes(this IAccessible2 accessible)
        {
            return Accessible2AttributesParser.ParseAttributes(accessible.attributes);
        }

        public readonly struct ParentElementList: IEnumerable<IAccessible2>
        {
            private readonly IAccessible2 _accessible;

            public ParentElementList(IAccessible2 accessible)
            {
                _accessible = accessible;
            }

            public IEnumerator<IAccessible2> GetEnumerator()
            {
                var accessible = _accessible;

                while (accessible != null)
                {
                    yield return accessible;
                    accessible = accessible.accParent as IAccessible2;
                }
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
    }
}
