/*
 * A dictionary keyed by COM wrappers that finds keys by comparing them with the == operator rather
 * than by hash, so each lookup scans all keys. Every read and write of entries goes through one
 * lock. A comparison that throws is logged and counted as a mismatch. Methods that find an
 * existing key act on the stored key, not on the one passed in.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using Elvera.Batteries;
using Elvera.Logging;
using Elvera.Utils.CollectionUpdateTracking;
using JetBrains.Annotations;
using LanguageExt;
using NetOffice;
using static LanguageExt.Prelude;

namespace Elvera.AddIn.Connect.OfficeWindow
{
    public class ComObjectDictionary<TValue>
    {
        [NotNull] private static readonly ILoggerEx Log = Logging.Logging.GetLogger<ComObjectDictionary<TValue>>();

        /// <summary>
        /// Keys, Values and Count read the current inner dictionary without taking the lock.
        /// </summary>
        [NotNull]
        public ICollection<COMObject> Keys => internalDict.Keys;
        
        public ICollection<TValue> Values => internalDict.Values;
        
        public int Count => internalDict.Count;

        public TValue this[COMObject key]
        {
            get
            {
                lock (modificationsLock)
                {
                    // Throws KeyNotFoundException when no stored key compares equal.
                    return internalDict.Keys.Find(ComEq(key))
                        .Map(realKey => internalDict[realKey])
                        .IfNone(() => throw new KeyNotFoundException());
                }
            }
            // Updates the value under the matching stored key; the given key is added only when no
            // stored key matches.
            set
            {
                lock (modificationsLock)
                {
                    internalDict.Keys.Find(ComEq(key))
                        .Map(realKey => internalDict[realKey] = value)
                        .IfNone(() => internalDict.Add(key, value));
                }
            }
        }

        private readonly object modificationsLock = new object();

        /// <summary>
        /// Not readonly, because RemoveAll swaps in a new dictionary.
        /// </summary>
        private IDictionary<COMObject, TValue> internalDict = new ConcurrentDictionary<COMObject, TValue>();

        public void Add(KeyValuePair<COMObject, TValue> item)
        {
            lock (modificationsLock)
                internalDict.Add(item);
        }

        public void Clear()
        {
            lock (modificationsLock)
                internalDict.Clear();
        }

        /// <summary>
        /// True only when a matching key exists and its value is equal by the default comparer of
        /// TValue.
        /// </summary>
        public bool Contains(KeyValuePair<COMObject, TValue> item)
        {
            lock (modificationsLock)
            {
                return internalDict.Keys.Find(ComEq(item.Key))
                .Map(realKey => EqualityComparer<TValue>.Default.Equals(internalDict[realKey], item.Value))
                .IfNone(false);
            }
        }

        public void CopyTo(KeyValuePair<COMObject, TValue>[] array, int arrayIndex)
        {
            lock (modificationsLock)
                internalDict.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Removes an entry only when a matching key also holds an equal value by the default
        /// comparer of TValue; otherwise returns false.
        /// </summary>
        public bool Remove(KeyValuePair<COMObject, TValue> item)
        {
            lock (modificationsLock)
            {
                return internalDict.Keys
                    .Find(ComEq(item.Key))
                    .Bind(realKey => EqualityComparer<TValue>.Default.Equals(internalDict[realKey], item.Value)
                        ? Some(realKey)
                        : None
                    )
                    .Map(internalDict.Remove)
                    .IfNone(false);
            }
        }

        /// <summary>
        /// Splits the entries by the negated predicate, rebuilds the inner dictionary from the
        /// first group and returns the second group.
        /// </summary>
        public IEnumerable<KeyValuePair<COMObject, TValue>> RemoveAll(Func<COMObject, bool> pred)
        {
            lock (modificationsLock)
            {
                var (excluded, rest) = internalDict.Partition(kv => !pred(kv.Key));
                internalDict = new ConcurrentDictionary<COMObject, TValue>(excluded);
                return rest;
            }
        }

        public bool ContainsKey(COMObject key)
        {
            lock (modificationsLock)
                return internalDict.Keys.Find(ComEq(key)).Map(constant<bool, COMObject>(true)).IfNone(false);
        }
        
        /// <summary>
        /// Adds without the == scan, so duplicate checks rest on the inner dictionary's own key
        /// equality; IDictionary.Add throws on a key that dictionary already holds.
        /// </summary>
        public void Add(COMObject key, TValue value)
        {
            lock (modificationsLock)
                internalDict.Add(key, value);
        }
        
        public bool Remove(COMObject key)
        {
            lock (modificationsLock)
                return internalDict.Keys.Find(ComEq(key)).Map(internalDict.Remove).IfNone(false);
        }
        
        /// <summary>
        /// The value is copied out after the lock is released; on a miss it is default(TValue).
        /// </summary>
        public bool TryGetValue(COMObject key, out TValue value)
        {
            var result = default(TValue);
            bool found;
            lock (modificationsLock)
                found = internalDict.Keys.Find(ComEq(key))
                            .Do(realKey => result = internalDict[realKey])
                            .Map(constant<bool, COMObject>(true)).IfNone(false);
            value = result;
            return found;
        }
        
        /// <summary>
        /// Logs any exception thrown during the comparison and returns false, so the bad key is
        /// skipped and the scan goes on.
        /// </summary>
        private static Func<COMObject, bool> ComEq(COMObject shouldBeEqualTo) => target =>
        {
            try
            {
                return target == shouldBeEqualTo;
            }
            catch (Exception ex)
            {
                Log.Error("COM objects comparison failed.", ex);
                return false;
            }
        };
    }
}
