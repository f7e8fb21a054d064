/*
 * Keeps an ordered linked list of XUnit items, with most reads and writes guarded by a lock on the
 * instance, and offers insertion, removal, neighbour lookup and text concatenation over it.
 * Adding, inserting or removing a unit sets RecheckNeeded so a later check pass knows the content
 * changed. Diff compares this list against an earlier revision list by walking matching units in
 * from both ends, using the raw nodes that GetFirstUnit and GetLastUnit expose. It then collects
 * the units in between and records one replacing text operation over the affected span of the old
 * text.
 */
using Elvera.AddIn.Interfaces;
using Elvera.Api;
using Elvera.Api.Data;
using Elvera.AddIn.Utils;
using Elvera.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace Elvera.AddIn.Model
{
    public class LegacyXUnitList : IXUnitList
    {
        public static IXUnitList Factory()
        {
            return new LegacyXUnitList();
        }

        #region IXUnitList
        protected LegacyXUnitList()
        {
        }

        public int Count
        {
            get
            {
                // Read under the same lock as the mutators, so the count is never taken in the
                // middle of an update.
                lock (this)
                    return _units.Count;
            }
        }

        private bool _recheckNeeded;

        public bool RecheckNeeded
        {
            get
            {
                return _recheckNeeded;
            }
            set
            {
                _recheckNeeded = value;
            }
        }

        public bool AppliedAlert { get; set; }

        public bool Contains(XUnit p)
        {
            lock (this)
                return _units.Contains(p);
        }

        public void AddToEnd(XUnit p)
        {
            lock (this)
            {
                _units.AddLast(p);
                // Any change to the unit sequence flags the list for another check pass.
                RecheckNeeded = true;
            }
        }

        public void AddFirst(XUnit p)
        {
            lock (this)
            {
                _units.AddFirst(p);
                RecheckNeeded = true;
            }
        }

        public void InsertBefore(XUnit p, XUnit newUnit)
        {
            lock (this)
            {
                // Find is a linear search for the first node holding p; if p is absent, n is null
                // and AddBefore throws ArgumentNullException.
                var n = _units.Find(p);
                _units.AddBefore(n, newUnit);
                RecheckNeeded = true;
            }
        }

        public void InsertAfter(XUnit p, XUnit newUnit)
        {
            lock (this)
            {
                var n = _units.Find(p);
                _units.AddAfter(n, newUnit);
                RecheckNeeded = true;
            }
        }

        /// <summary>
        /// Returns null both when p is not in the list and when p is already the first unit.
        /// </summary>
        public XUnit Prev(XUnit p)
        {
            lock (this)
            {
                var n = _units.Find(p);
                if (n != null && n.Previous != null)
                    return n.Previous.Value;
                return null;
            }
        }

        public XUnit Next(XUnit p)
        {
            lock (this)
            {
                var n = _units.Find(p);
                if (n != null && n.Next != null)
                    return n.Next.Value;
                return null;
            }
        }

        public void Remove(XUnit p)
        {
            lock (this)
            {
                // LinkedList.Remove drops only the first occurrence and does not throw when p is
                // absent; RecheckNeeded is set either way.
                _units.Remove(p);
                RecheckNeeded = true;
            }
        }

        /// <summary>
        /// Linear scan using ==, giving a zero-based position or -1; for units [a, b, c],
        /// IndexOf(c) yields 2.
        /// </summary>
        public int IndexOf(XUnit unit)
        {
            lock (this)
            {
                var i = 0;
                foreach (var u in _units)
                {
                    if (u == unit)
                    {
                        return i;
                    }
                    i++;
                }
                return -1;
            }
        }

        public XUnit First
        {
            get
            {
                lock (this)
                {
                    if (_units.First != null)
                    {
                        return _units.First.Value;
                    }
                    return null;
                }
            }
        }

        public bool Empty
        {
            get
            {
                lock (this)
                    return _units.First == null;
            }
        }

        /// <summary>
        /// Each replacement swaps one character for one character, so the result has exactly
        /// GetTextLength characters and offsets computed on either value line up.
        /// </summary>
        public string GetFullText()
        {
            lock (this)
            {
                var sb = new StringBuilder();
                foreach (var u in _units)
                {
                    sb.Append(u.Text.Replace('\a', ' ').Replace('\r', '\n'));
                }
                return sb.ToString();
            }
        }

        public int GetTextLength()
        {
            lock (this)
            {
                var len = 0;
                foreach (var u in _units)
                {
                    len += u.Text.Length;
                }
                return len;
            }
        }

        public override string ToString()
        {
            return GetFullText();
        }

        /// <summary>
        /// Builds the new list through XUnitList.Factory and passes each unit in order to its
        /// AddToEnd.
        /// </summary>
        public IXUnitList Copy()
        {
            var res = XUnitList.Factory();
            foreach (var u in _units)
            {
                res.AddToEnd(u);
            }
            return res;
        }

        /// <summary>
        /// Adding the replacement after the old node and then removing that node keeps the unit's
        /// position; an absent unit yields a null node, on which AddAfter throws.
        /// </summary>
        public void Replace(XUnit unitToReplace, XUnit replacement)
        {
            lock (this)
            {
                var node = _units.Find(unitToReplace);
                _units.AddAfter(node, replacement);
                _units.Remove(node);
            }
        }

        public XTextDiff Diff(IXUnitList previousRevision)
        {
            // Start and End are character offsets into the previous revision's text that bound the
            // span the changed units replace.
            var diff = new XTextDiff(LegacyXUnitList.Factory) { Start = 0, End = 0 };

            var current = _units.First;
            var old = previousRevision.GetFirstUnit();
            var prevUnchanged = default(LinkedListNode<XUnit>);
            var lastUnchanged = default(LinkedListNode<XUnit>);
            // Walk forward while both lists hold the same unit; Start sums the text lengths of
            // this common prefix.
            for (; current != null && old != null && current.Value == old.Value;
                current = current.Next, old = old.Next)
            {
                prevUnchanged = current;
                diff.Start += old.Value.Text.Length;
            }
            // End starts at the old text's full length and shrinks by each unit of the common
            // suffix found walking backwards.
            var len = previousRevision.GetTextLength();
            diff.End = len;
            old = previousRevision.GetLastUnit();
            for (var cur = _units.Last;
                cur != null && old != null && cur.Value == old.Value;
                cur = cur.Previous, old = old.Previous)
            {
                lastUnchanged = cur;
                diff.End -= old.Value.Text.Length;
            }

            // Prefix and suffix overlap when nothing changed; for identical lists totalling 10
            // characters, Start becomes 10 and End 0, so null is returned.
            if (diff.End < diff.Start)
            {
                return null;
            }

            // Collection starts after the last prefix node; with no common prefix, the first node
            // is itself added unless it already begins the suffix.
            var changed = prevUnchanged != null ? prevUnchanged : _units.First;
            if (prevUnchanged == null && changed != null && changed != lastUnchanged)
            {
                diff.AddUnit(changed.Value);
            }
            // Example: old [a(3 chars), b(4)] and new [a, x, b] give Start 3 and End 3; x is added
            // and the walk stops at b.
            while (changed != null && changed != lastUnchanged)
            {
                changed = changed.Next;
                if (changed != null && changed != lastUnchanged)
                {
                    diff.AddUnit(changed.Value);
                }
            }

            // The old span here is empty for a pure insertion such as the example above, so the
            // operation inserts the new units' text at Start.
            var oldText = previousRevision.GetFullText().Substring(diff.Start, diff.End - diff.Start);
            diff.AddTextOperation(CapiTextOperation.CreateReplacing(diff.Start, oldText, diff.Text));

            return diff;
        }

        #endregion

        #region IEnumerable

        public IEnumerator<XUnit> GetEnumerator()
        {
            // Hands out the linked list's own enumerator, which throws if the list is modified
            // during enumeration.
            return _units.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _units.GetEnumerator();
        }
        #endregion

        /// <summary>
        /// Protected so the derived revision-tracking list can iterate and clear it directly.
        /// </summary>
        protected LinkedList<XUnit> _units = new LinkedList<XUnit>();

        public List<XUnit> ToList()
        {
            var list = new List<XUnit>(_units.Count);
            // The units are copied under the lock, so the returned list is a stable snapshot of
            // the order at that moment.
            lock (this)
            {
                foreach (var unit in _units)
                {
                    list.Add(unit);
                }
            }
            return list;
        }

        /// <summary>
        /// Exposes the raw node so Diff on another list can walk Next and Previous through this
        /// one.
        /// </summary>
        public LinkedListNode<XUnit> GetFirstUnit()
        {
            return _units.First;
        }

        public LinkedListNode<XUnit> GetLastUnit()
        {
            return _units.Last;
        }
    }
}
