/*
 * Tracks muted categories in an observable ordered list, a dictionary mirror for lookups, and a
 * map of local mute or unmute requests not yet confirmed. Add and Remove change the list at once
 * and record the request as pending; LoadInitialData replaces the list with a supplied set,
 * reapplies pending requests on top and reports which still need sending; Acknowledge drops
 * confirmed requests. Every change to these collections happens under one lock.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Elvera.Batteries;
using Elvera.AddIn.Interfaces;
using LanguageExt;
using static LanguageExt.Prelude;
using System.Reactive.Linq;

namespace Elvera.AddIn.Model
{
    public class MutedCategories
    {
        private readonly ObservableCollection<(string Name, string Description)> mutedCategories;
        /// <summary>
        /// Mirror of the list keyed by name, giving fast Contains checks and the exact description
        /// needed to remove a tuple from the list.
        /// </summary>
        private readonly Dictionary<string, string> mutedCategoriesDict;
        /// <summary>
        /// Latest unconfirmed local intent per category name, where IsAdd true means mute; a later
        /// opposite call flips the entry rather than adding a second one.
        /// </summary>
        private readonly Dictionary<string, (bool IsAdd, string Description)> pendingCategories;
        private readonly object lockObj = new object();

        public MutedCategories()
        {
            mutedCategories = new ObservableCollection<(string Name, string Description)>();
            mutedCategoriesDict = new Dictionary<string, string>();
            pendingCategories = new Dictionary<string, (bool IsAdd, string Description)>();
        }

        public bool IsInitialized { get; private set; }

        /// <summary>
        /// Example: input {A}, pending {A: mute, B: mute, C: unmute}. A is already loaded so it is
        /// not reported, B is added and returned in CategoriesToMute, and C is not in the list so
        /// nothing happens. Pending is emptied either way, so C's request is dropped too.
        /// </summary>
        public (string[] CategoriesToMute, string[] CategoriesToUnmute) LoadInitialData(IEnumerable<(string Name, string Description)> mutedCategories)
        {
            var categoriesToMute = new List<string>();
            var categoriesToUnmute = new List<string>();

            lock (lockObj)
            {
                // Clear takes the same lock again; C# lock is re-entrant on the same thread, so
                // this does not deadlock.
                Clear();
                mutedCategories.Iter(category =>
                {
                    AddWithoutLock(category.Name, category.Description);
                });

                // The loop reads pendingCategories while writing only the other two collections,
                // so enumerating its Keys stays valid until the Clear below.
                pendingCategories.Keys.Iter(category =>
                {
                    var (isAdd, description) = pendingCategories[category];
                    if (isAdd && !mutedCategoriesDict.ContainsKey(category))
                    {
                        categoriesToMute.Add(category);
                        AddWithoutLock(category, description);
                    }

                    if (!isAdd && mutedCategoriesDict.ContainsKey(category))
                    {
                        categoriesToUnmute.Add(category);
                        RemoveWithoutLock(category);
                    }
                });

                pendingCategories.Clear();
                IsInitialized = true;
            }

            return (CategoriesToMute: categoriesToMute.ToArray(), CategoriesToUnmute: categoriesToUnmute.ToArray());
        }

        /// <summary>
        /// If a mute is already pending its first description is kept; a pending unmute is flipped
        /// to a mute with the new description.
        /// </summary>
        public void Add(string name, string description)
        {
            lock (lockObj)
            {
                AddWithoutLock(name, description);

                if (pendingCategories.ContainsKey(name))
                {
                    if (!pendingCategories[name].IsAdd)
                    {
                        pendingCategories[name] = (IsAdd: true, Description: description);
                    }
                }
                else
                {
                    pendingCategories.Add(name, (IsAdd: true, Description: description));
                }
            }
        }

        /// <summary>
        /// A new pending unmute stores an empty description, while flipping a pending mute keeps
        /// its description.
        /// </summary>
        public void Remove(string name)
        {
            lock (lockObj)
            {
                RemoveWithoutLock(name);
                if (pendingCategories.ContainsKey(name))
                {
                    var (isAdd, description) = pendingCategories[name];
                    if (isAdd)
                    {
                        pendingCategories[name] = (IsAdd: false, Description: description);
                    }
                }
                else
                {
                    pendingCategories.Add(name, (IsAdd: false, Description: string.Empty));
                }
            }
        }

        public bool Contains(string name)
        {
            lock (lockObj)
            {
                return mutedCategoriesDict.ContainsKey(name);
            }
        }

        public Seq<(string category, string description)> GetMutedCategories()
        {
            return mutedCategories.ToSeq();
        }

        public ObservableCollection<(string Name, string Description)> AsObservableCollection()
        {
            return mutedCategories;
        }

        public System.IObservable<(string Name, CategoryMutingOperation Operation)> AsObservable()
        {
            // Maps each list change to a name and operation: an Add becomes Mute and every other
            // operation becomes Unmute.
            return mutedCategories.AsObservable().Select(tuple => (
                tuple.Item1.Name,
                tuple.Item2 == CollectionOperation.Add ? CategoryMutingOperation.Mute : CategoryMutingOperation.Unmute)
            );
        }

        /// <summary>
        /// An entry is removed only when its direction matches isMute, so a request reversed
        /// locally before the confirmation arrived stays pending.
        /// </summary>
        public void Acknowledge(string[] muteCategories, bool isMute)
        {
            lock (lockObj)
            {
                muteCategories.Iter(category =>
                {
                    if (pendingCategories.ContainsKey(category) && pendingCategories[category].IsAdd == isMute)
                    {
                        pendingCategories.Remove(category);
                    }
                });
            }
        }

        private void AddWithoutLock(string name, string description)
        {
            // Duplicate names are ignored, so the first description stays in both collections.
            if (mutedCategoriesDict.ContainsKey(name))
            {
                return;
            }

            mutedCategories.Add((name, description));
            mutedCategoriesDict.Add(name, description);
        }

        private void RemoveWithoutLock(string name)
        {
            if (!mutedCategoriesDict.ContainsKey(name))
            {
                return;
            }

            var description = mutedCategoriesDict[name];
            // The list holds tuples, so removal needs the exact stored description, which is why
            // it is read from the dictionary first.
            mutedCategories.Remove((Name: name, Description: description));
            mutedCategoriesDict.Remove(name);
        }

        private void Clear()
        {
            lock (lockObj)
            {
                mutedCategories.Clear();
                mutedCategoriesDict.Clear();
            }
        }
    }
}
