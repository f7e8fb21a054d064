/*
 * Holds a document's text as an ordered chain of units and tracks where each unit sits. XUnit
 * keeps a unit's original text next to the text used for checking, a generated id and the
 * multirange alerts attached to it. XUnitList stores units in a linked list and mirrors each
 * unit's position in a dictionary keyed by that id, so every add, insert, remove or replace must
 * shift the cached positions in step with the list. Most members lock on the list instance. Diff
 * compares two lists by unit identity to find the changed middle span and records it as a text
 * operation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elvera.AddIn.Interfaces.MultiRangeAlerts;
using Elvera.AddIn.Utils;
using Elvera.Batteries;
using Elvera.Logging;

namespace Elvera.AddIn.Model
{
    /// <summary>
    /// One piece of text. Text returns the censored form used for checking, while ToString returns
    /// the original. The id comes from IdGenerator at construction and is the key XUnitList uses
    /// for its position cache.
    /// </summary>
    [Serializable]
    public class XUnit
    {
        public const char CensoredChar = ' ';
        protected string originalText;
        string censoredText;
        /// <summary>
        /// The owning collection is not serialized.
        /// </summary>
        [NonSerialized]
        readonly IXUnits units;
        readonly long id;

        public string Text => censoredText;

        public IXUnits Units => units;

        /// <summary>
        /// Guarded by locking the list itself. The read-only MultiRangeAlerts view wraps this same
        /// list.
        /// </summary>
        List<IMultirangeAlert> multiRangeAlerts = new List<IMultirangeAlert>(10);

        public XUnit(IXUnits units, string text, string censoredText)
        {
            this.units = units;
            this.originalText = text;
            this.censoredText = censoredText;
            id = IdGenerator.GetNextId();
        }

        /// <summary>
        /// When checking is not allowed, the censored text is CensoredChar repeated text.Length
        /// times, so lengths and positions match the original; for example "abc" becomes three
        /// spaces.
        /// </summary>
        public XUnit(IXUnits units, string text, bool isCheckingAllowed)
            : this(units, text, isCheckingAllowed ? text : new string(CensoredChar, text.Length))
        {
        }

        public long Id => id;

        public IReadOnlyList<IMultirangeAlert> MultiRangeAlerts => multiRangeAlerts;

        public override string ToString()
        {
            return originalText;
        }

        public bool Deleted { get; private set; }

        /// <summary>
        /// Takes a snapshot and clears the list under the lock, then calls deleteMultirangeAlert
        /// for each alert with the lock released. Deleted is set last, and a second call returns
        /// early without invoking the callback.
        /// </summary>
        public void CleanupSelf(Action<IMultirangeAlert> deleteMultirangeAlert)
        {
            if (Deleted)
                return;

            IMultirangeAlert[] allMas;
            lock (multiRangeAlerts)
            {
                allMas = multiRangeAlerts.ToArray();
                multiRangeAlerts.Clear();
            }

            foreach (var ma in allMas)
                deleteMultirangeAlert(ma);

            Deleted = true;
        }

        public void AddMultirangeAlert(IMultirangeAlert ma)
        {
            // Links the alert to this unit and adds it in one locked step. DeleteMultirangeAlert
            // undoes both, passing null.
            lock (multiRangeAlerts)
            {
                XAlert.SetAlertRangeUnit(ma, this);
                multiRangeAlerts.Add(ma);
            }
        }

        public void DeleteMultirangeAlert(IMultirangeAlert ma)
        {
            lock (multiRangeAlerts)
            {
                XAlert.SetAlertRangeUnit(ma, null);
                multiRangeAlerts.Remove(ma);
            }
        }

        /// <summary>
        /// Delegates to the owning units collection.
        /// </summary>
        public int GetMultirangeAlertGlobalStart(IMultirangeAlert ma)
        {
            return units.GetMultirangeAlertGlobalStart(ma);
        }
    }

    /// <summary>
    /// Keeps units in a LinkedList, with indexCache mapping each unit's Id to its zero-based
    /// position. IndexOf and Contains read only the cache, while Find, Prev and Next walk the list,
    /// so every mutator must keep the two in agreement.
    /// </summary>
    public class XUnitList : IXUnitList, IEnumerable<XUnit>
    {
        /// <summary>
        /// Passed to XTextDiff as its factory and used by Copy to create an empty list.
        /// </summary>
        public static IXUnitList Factory()
        {
            return new XUnitList();
        }

        protected LinkedList<XUnit> units = new LinkedList<XUnit>();
        /// <summary>
        /// Set to true by each add, insert and remove; no member here resets it.
        /// </summary>
        bool _recheckNeeded;
        
        Dictionary<long, int> indexCache = new Dictionary<long, int>();

        private readonly ILoggerEx log = Elvera.Logging.Logging.GetLogger<XUnitList>();

        protected XUnitList()
        {
        }

        public int Count
        {
            get
            {
                lock(this)
                    return units.Count;
            }
        }

        public bool RecheckNeeded
        {
            get => _recheckNeeded;
            set => _recheckNeeded = value;
        }

        public bool AppliedAlert { get; set; }

        public bool Contains(XUnit p)
        {
            lock(this)
                return indexCache.ContainsKey(p.Id);
        }

        /// <summary>
        /// Scans the list in order using Equals and returns the matching node with its position.
        /// When the unit is absent it returns a detached node with index -1; LinkedList.AddBefore
        /// and AddAfter reject a node that belongs to no list, so inserting next to a missing unit
        /// throws and the exception is logged.
        /// </summary>
        private LinkedListNodeIndex<XUnit> Find(XUnit unit)
        {
            lock (this)
            {
                int index = 0;
                LinkedListNode<XUnit> node = units.First;
                while (node != null)
                {
                    if (unit.Equals(node.Value))
                        return new LinkedListNodeIndex<XUnit>(node, index);

                    node = node.Next;
                    ++index;
                }

                return new LinkedListNodeIndex<XUnit>(new LinkedListNode<XUnit>(null), -1);
            }
        }

        public void AddToEnd(XUnit p)
        {
            lock (this)
            {
                try
                {
                    // The cache entry is added before the list node, so a duplicate Id makes
                    // Dictionary.Add throw while the list is still unchanged; the exception is
                    // only logged.
                    indexCache.Add(p.Id, units.Count);
                    units.AddLast(p);
                    RecheckNeeded = true;
                }
                catch (Exception ex)
                {
                    log.ErrorException("Can't add unit", ex);
                }
            }
        }

        public void AddFirst(XUnit p)
        {
            lock (this)
            {
                try
                {
                    // The new unit is entered at -1, then every position moves up by one, so the
                    // new unit takes position 0.
                    indexCache.Add(p.Id, -1);
                    // Keys are copied to an array because the dictionary cannot be changed while
                    // its key collection is being enumerated.
                    foreach (var pair in indexCache.Keys.ToArray())
                        ++indexCache[pair];

                    units.AddFirst(p);
                    RecheckNeeded = true;
                }
                catch (Exception ex)
                {
                    log.ErrorException("Can't add unit to the beginning", ex);
                }
            }
        }

        public void InsertBefore(XUnit p, XUnit newUnit)
        {
            lock(this)
            {
                try
                {
                    var res = Find(p);
                    units.AddBefore(res.Node, newUnit);
                    // newUnit takes p's old position, and p and every unit after it move up by
                    // one.
                    InsertToIndexCache(res.Index, newUnit);
                    RecheckNeeded = true;
                }
                catch (Exception ex)
                {
                    log.ErrorException("Can't insert unit before", ex);
                }
            }
        }

        public void InsertAfter(XUnit p, XUnit newUnit)
        {
            lock(this)
            {
                try
                {
                    var res = Find(p);
                    units.AddAfter(res.Node, newUnit);
                    // Inserting after p means the position one past p's.
                    InsertToIndexCache(res.Index + 1, newUnit);
                    RecheckNeeded = true;
                }
                catch (Exception ex)
                {
                    log.ErrorException("Can't insert unit before", ex);
                }
            }
        }

        /// <summary>
        /// Moves every position at or after index up by one, then gives newUnit that index.
        /// Example: with A=0, B=1, C=2, InsertBefore(B, N) passes 1, giving B=2, C=3, N=1;
        /// InsertAfter(B, N) passes 2, giving C=3, N=2.
        /// </summary>
        private void InsertToIndexCache(int index, XUnit newUnit)
        {
            lock(this)
            {
                foreach (var key in indexCache.Keys.ToArray())
                {
                    int value = indexCache[key];
                    if (value >= index)
                        indexCache[key] = value + 1;
                }

                indexCache.Add(newUnit.Id, index);
            }
        }

        /// <summary>
        /// The reverse of InsertToIndexCache: positions after the removed unit drop by one.
        /// Example: with A=0, B=1, C=2, removing B leaves A=0, C=1. A unit missing from the cache
        /// makes the first lookup throw KeyNotFoundException.
        /// </summary>
        private void RemoveFromIndexCache(XUnit unit)
        {
            lock (this)
            {
                int index = indexCache[unit.Id];
                foreach (var key in indexCache.Keys.ToArray())
                {
                    int value = indexCache[key];
                    if (value > index)
                        indexCache[key] = value - 1;
                }

                indexCache.Remove(unit.Id);
            }
        }

        public XUnit Prev(XUnit p)
        {
            lock(this)
            {
                // For an absent unit the detached node has no Previous, so the result is null, as
                // it is for the first unit.
                var res = Find(p);
                return res.Node?.Previous?.Value;
            }
        }

        public XUnit Next(XUnit p)
        {
            lock(this)
            {
                // LinkedList.Find returns null for an absent unit, so the result is null then.
                var res = units.Find(p);
                return res?.Next?.Value;
            }
        }

        public void Remove(XUnit p)
        {
            lock(this)
            {
                try
                {
                    // LinkedList.Remove returns false for a missing unit instead of throwing. The
                    // cache lookup that follows then throws, and the exception is logged.
                    units.Remove(p);
                    RemoveFromIndexCache(p);
                    RecheckNeeded = true;
                }
                catch (Exception ex)
                {
                    log.ErrorException("Can't remove unit", ex);
                }
            }
        }

        public int IndexOf(XUnit unit)
        {
            lock(this)
            {
                int index;
                // Read straight from the cache; -1 when the Id is absent.
                if (indexCache.TryGetValue(unit.Id, out index))
                    return index;

                return -1;
            }
        }

        public XUnit First
        {
            get
            {
                lock(this)
                    return units.First?.Value;
            }
        }

        public bool Empty
        {
            get
            {
                lock(this)
                    return units.First == null;
            }
        }

        public string GetFullText()
        {
            lock (this)
            {
                var text = new System.Text.StringBuilder();

                // '\a' and '\r' are swapped one character for one, so the result is as long as the
                // unit texts added together and offsets computed from Text lengths stay valid in
                // it.
                foreach (var unit in units)
                    text.Append(unit.Text.Replace('\a', ' ').Replace('\r', '\n'));

                return text.ToString();
            }
        }

        public int GetFullTextLength()
        {
            return GetTextLength(Func.Self);
        }

        /// <summary>
        /// Each unit is trimmed on its own, so whitespace at both ends of every unit is left out of
        /// the count.
        /// </summary>
        public int GetCheckedTextLength()
        {
            return GetTextLength(text => text.Trim());
        }

        public override string ToString()
        {
            return GetFullText();
        }

        /// <summary>
        /// Puts replacement in the same node position and moves the cached index from the old Id to
        /// the new one, so no other position changes.
        /// </summary>
        public void Replace(XUnit unitToReplace, XUnit replacement)
        {
            lock(this)
            {
                var node = units.Find(unitToReplace);
                units.AddAfter(node, replacement);
                units.Remove(node);
                int index = indexCache[unitToReplace.Id];
                indexCache.Remove(unitToReplace.Id);
                indexCache[replacement.Id] = index;
            }
        }

        /// <summary>
        /// Finds the span where this list differs from previousRevision, measured in the previous
        /// revision's text. Units are compared with ==, which means by reference, so a new unit
        /// with the same text still counts as changed.
        /// </summary>
        public XTextDiff Diff(IXUnitList previousRevision)
        {
            var result = new XTextDiff(Factory);
            result.Start = 0;
            result.End = 0;

            var first1 = GetFirstUnit();
            var first2 = previousRevision.GetFirstUnit();
            LinkedListNode<XUnit> lastCommonFirst = null,
                                  firstDistinctLast = null;

            while (first1 != null &&
                   first2 != null &&
                   first1.Value == first2.Value)
            {
                lastCommonFirst = first1;
                // Start adds up the previous revision's lengths of the shared leading units.
                result.Start = result.Start + first2.Value.Text.Length;
                first1 = first1.Next;
                first2 = first2.Next;
            }

            var textLength2 = previousRevision.GetFullTextLength();
            // End starts at the previous text's full length and shrinks by each shared trailing
            // unit.
            result.End = textLength2;

            var last1 = GetLastUnit();
            var last2 = previousRevision.GetLastUnit();

            while (last1 != null &&
                   last2 != null &&
                   last1.Value == last2.Value)
            {
                firstDistinctLast = last1;
                result.End = result.End - last2.Value.Text.Length;
                last1 = last1.Previous;
                last2 = last2.Previous;
            }

            // The shared prefix and suffix overlap. For example, identical lists of total length
            // 12 give Start=12 and End=0, so there is no change to report and null is returned.
            if (result.End < result.Start)
                return null;

            // Collects this list's units between the shared prefix and the shared suffix. With no
            // shared prefix the walk starts at the first unit; with no shared suffix it runs to
            // the end.
            LinkedListNode<XUnit> pRes = null;
            if (lastCommonFirst != null)
            {
                pRes = lastCommonFirst.Next;
                while (pRes != null && pRes != firstDistinctLast)
                {
                    result.AddUnit(pRes.Value);
                    pRes = pRes.Next;
                }
            }
            else
            {
                pRes = GetFirstUnit();
                while (pRes != null && pRes != firstDistinctLast)
                {
                    result.AddUnit(pRes.Value);
                    pRes = pRes.Next;
                }
            }

            // Example: a previous revision A,B,C with lengths 3, 4 and 5 and this list A,X,C give
            // Start=3, End=7 and units [X], and oldText is B's 4 characters taken from offset 3.
            var fullTextOld = previousRevision.GetFullText();
            var oldText = fullTextOld.Substring(result.Start, result.End - result.Start);
            result.AddTextOperation(Api.Data.CapiTextOperation.CreateComparing(result.Start, oldText,
                result.Text));
            return result;
        }

        public IEnumerator<XUnit> GetEnumerator()
        {
            // Hands out the list's own enumerator without taking the lock.
            return units.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return units.GetEnumerator();
        }

        public List<XUnit> ToList()
        {
            var output = new List<XUnit>(units.Count);
            lock (this)
                foreach (var unit in units)
                    output.Add(unit);

            return output;
        }

        public LinkedListNode<XUnit> GetFirstUnit()
        {
            return units.First;
        }

        public LinkedListNode<XUnit> GetLastUnit()
        {
            return units.Last;
        }

        /// <summary>
        /// The new list holds the same XUnit instances, and AddToEnd rebuilds their cached
        /// positions.
        /// </summary>
        public IXUnitList Copy()
        {
            IXUnitList clone = Factory();
            foreach (var unit in units)
                clone.AddToEnd(unit);

            return clone;
        }

        /// <summary>
        /// Walks the units adding up text lengths until one covers positionPlainText, then reports
        /// the offset inside that unit. Example: lengths 3 and 4 with position 5 give the second
        /// unit and positionInUnit 2. A position at or past the total returns the last unit with
        /// positionInUnit 0, and an empty list returns null.
        /// </summary>
        public XUnit GetUnitForPosition(int positionPlainText, out int positionInUnit)
        {
            int totalLength = 0;
            int unitLength = 0;
            positionInUnit = 0;
            XUnit unit = null;
            foreach (var xUnit in this)
            {
                unitLength = xUnit.Text.Length;
                unit = xUnit;
                if (totalLength + unitLength > positionPlainText)
                {
                    positionInUnit = positionPlainText - totalLength;
                    break;
                }

                totalLength += unitLength;
            }

            return unit;
        }

        /// <summary>
        /// Adds up the lengths after applying unitTextModifier to each unit's Text, while holding
        /// the lock.
        /// </summary>
        private int GetTextLength(Func<string, string> unitTextModifier)
        {
            lock (this)
                return units.Sum(unit => unitTextModifier(unit.Text).Length);
        }
    }

    /// <summary>
    /// Pairs a list node with its zero-based position, as Find returns them.
    /// </summary>
    class LinkedListNodeIndex<T>
    {
        public LinkedListNodeIndex(LinkedListNode<T> node, int index)
        {
            Node = node;
            Index = index;
        }

        public LinkedListNode<T> Node { get; private set; }

        public int Index { get; private set; }
    }
}
