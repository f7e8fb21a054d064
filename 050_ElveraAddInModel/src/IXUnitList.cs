/*
 * Ordered, enumerable list of XUnit items with first and last node handles, insertion,
 * replacement, removal, neighbour navigation, full-text assembly, diffing against an earlier list
 * and copying.
 */
using System.Collections.Generic;
using Elvera.Api.Data;

namespace Elvera.AddIn.Model
{
    public interface IXUnitList : IEnumerable<XUnit>
    {
        /// <summary>
        /// Returning a LinkedListNode lets callers walk the units through the node's Next and
        /// Previous properties.
        /// </summary>
        LinkedListNode<XUnit> GetFirstUnit();
        LinkedListNode<XUnit> GetLastUnit();

        int Count { get; }
        bool Empty { get; }
        XUnit First { get; }
        bool RecheckNeeded { get; set; }
        void AddFirst(XUnit p);
        void AddToEnd(XUnit p);
        bool Contains(XUnit p);
        /// <summary>
        /// Compares this list with an earlier revision and produces an XTextDiff.
        /// </summary>
        XTextDiff Diff(IXUnitList previousRevision);
        string GetFullText();
        int GetFullTextLength();
        int GetCheckedTextLength();
        int IndexOf(XUnit unit);
        void InsertAfter(XUnit p, XUnit newUnit);
        void InsertBefore(XUnit p, XUnit newUnit);
        XUnit Next(XUnit p);
        XUnit Prev(XUnit p);
        void Remove(XUnit p);
        void Replace(XUnit unitToReplace, XUnit replacement);
        List<XUnit> ToList();
        string ToString();
        IXUnitList Copy();
        /// <summary>
        /// Maps a plain-text position to a unit and returns the offset inside that unit through
        /// positionInUnit.
        /// </summary>
        XUnit GetUnitForPosition(int positionPlainText, out int positionInUnit);
    }
}
