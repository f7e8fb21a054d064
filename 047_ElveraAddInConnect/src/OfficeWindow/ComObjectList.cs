/*
 * A list of COM wrappers whose Contains, IndexOf and Remove match items with the == operator.
 * Remove and RemoveAll build a new list instead of editing in place, so an enumerator already
 * handed out keeps walking the old list. Add, Insert and the indexer still change the current
 * list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Elvera.Batteries;
using NetOffice;

namespace Elvera.AddIn.Connect.OfficeWindow
{
    // Is not thread safety for modification.
    // Because Office could check a popup flag concurrently.
    public class ComObjectList : IList<COMObject>
    {
        /// <inheritdoc />
        public IEnumerator<COMObject> GetEnumerator()
        {
            return internalList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <inheritdoc />
        public void Add(COMObject item)
        {
            internalList.Add(item);
        }

        /// <inheritdoc />
        public void Clear()
        {
            internalList.Clear();
        }

        /// <inheritdoc />
        public bool Contains(COMObject item)
        {
            return internalList.Any(ComEq(item));
        }

        /// <inheritdoc />
        public void CopyTo(COMObject[] array, int arrayIndex)
        {
            internalList.CopyTo(array, arrayIndex);
        }

        /// <inheritdoc />
        public bool Remove(COMObject item)
        {
            var originalLength = internalList.Count;
            // Drops every matching item, not only the first. The difference in count tells whether
            // anything was removed.
            internalList = internalList.Where(ComNotEq(item)).ToList();
            return originalLength != internalList.Count;
        }

        public void RemoveAll(Func<COMObject, bool> pred)
        {
            internalList = internalList.Where(x => !pred(x)).ToList();
        }

        /// <inheritdoc />
        public int Count => internalList.Count;

        public bool IsReadOnly => false;
        
        /// <inheritdoc />
        public int IndexOf(COMObject item)
        {
            // Pairs each item with its position and takes the position of the first match, or -1
            // when nothing matches.
            return internalList.Select((com, i) => (com, i)).Find(Pred.IfFirst<COMObject, int>(ComEq(item)))
                .Map(Tuples.Second).IfNone(-1);
        }

        /// <inheritdoc />
        public void Insert(int index, COMObject item)
        {
            internalList.Insert(index, item);
        }

        /// <inheritdoc />
        public void RemoveAt(int index)
        {
            internalList.RemoveAt(index);
        }

        /// <inheritdoc />
        public COMObject this[int index]
        {
            get => internalList[index];
            set => internalList[index] = value;
        }

        private static Func<COMObject, bool> ComEq(COMObject shouldBeEqualTo) =>
            target => target == shouldBeEqualTo;

        private static Func<COMObject, bool> ComNotEq(COMObject shouldNotBeEqualTo) =>
            target => target != shouldNotBeEqualTo;

        private IList<COMObject> internalList = new List<COMObject>();
    }
}
