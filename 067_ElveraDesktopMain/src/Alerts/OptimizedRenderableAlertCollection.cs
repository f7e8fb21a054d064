using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using DynamicData;
using Elvera.Common.Data;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.TextChecking.Suggestions;
using LanguageExt;
using static LanguageExt.Prelude;
using Elvera.Domain.TextChecking.Alerts;

namespace Elvera.Desktop.Main.Alerts;

/// <summary>
/// Optimized implementation of IRenderableAlertCollection with O(1) lookup and binary search.
///
/// Complexity improvements:
/// - TryFindAlert: O(1) instead of O(n)
/// - GetNextAlert/GetPrevAlert: O(log n) instead of O(n)
///
/// This optimization reduces alert lookup from linear scan to hash lookup,
/// significantly improving performance on documents with many alerts.
///
/// NOTE: This class is immutable. The Update() method builds new collections
/// rather than mutating in-place to maintain thread safety and predictable behavior.
/// </summary>
[SuppressMessage("ReSharper",
                 "UnusedType.Local")]
public sealed class OptimizedRenderableAlertCollection : IRenderableAlertCollection
{
    public static readonly IRenderableAlertCollection Empty = new OptimizedRenderableAlertCollection();

    private readonly List<RenderableAlert> _alerts; // Sorted by location
    private readonly Dictionary<AlertId, RenderableAlert> _lookup; // O(1) lookup by ID
    private readonly Dictionary<AlertId, int> _indexLookup; // O(1) lookup of alert IDs to indexes

    public OptimizedRenderableAlertCollection(IEnumerable<RenderableAlert> alerts)
    {
        _alerts = alerts.ToList();
        _lookup = new Dictionary<AlertId, RenderableAlert>();

        // Build lookup dictionary
        _alerts.Iter(alert => _lookup[alert.Id] = alert);

        // Sort to enable binary search for navigation
        if (_alerts.Count > 0)
        {
            // Sorting happens after _lookup is filled, so _lookup does not depend on order.
            // _indexLookup must be built after the sort, because it records positions in the
            // sorted list.
            _alerts.Sort(AlertComparison.CompareAlertsByLocation);
        }

        // Build it once so no one will be able to tamper with it.
        _indexLookup = CreateIndexLookup(_alerts);
    }

    /// <summary>
    /// Creates an empty OptimizedRenderableAlertCollection.
    /// </summary>
    public OptimizedRenderableAlertCollection()
    {
        _alerts = [];
        _lookup = [];
        _indexLookup = [];
    }

    /// <summary>
    /// Private constructor for efficient Update operation.
    /// Takes pre-built collections to avoid rebuilding lookups unnecessarily.
    /// </summary>
    private OptimizedRenderableAlertCollection(List<RenderableAlert> alerts, Dictionary<AlertId, RenderableAlert> lookup, Dictionary<AlertId, int> indexLookup)
    {
        _alerts = alerts;
        _lookup = lookup;
        _indexLookup = indexLookup;
    }

    /// <summary>
    /// Creates a new index dictionary from a <see cref="List{T}"/> of <see cref="RenderableAlert"/>.
    /// </summary>
    private static Dictionary<AlertId, int> CreateIndexLookup(List<RenderableAlert> alerts)
    {
        var alertIndexesCount = alerts.Count;
        var indexLookup = new Dictionary<AlertId, int>(alertIndexesCount);

        for (var i = 0; i < alertIndexesCount; i++)
        {
            // When IDs repeat, the later position wins. The constructor's _lookup keeps the last
            // value seen before sorting, so the two maps may point at different alerts.
            indexLookup[alerts[i].Id] = i;
        }

        return indexLookup;
    }

    /// <summary>
    /// Gets the index of an alert.
    /// </summary>
    /// <returns>True if the alert was found, otherwise false.</returns>
    public bool TryFindIndex(AlertId id, out int index)
    {
        if (_indexLookup.TryGetValue(id, out index))
        {
            return true;
        }

        // Set the index to an invalid index.
        index = -1;

        return false;
    }

    /// <summary>
    /// Try to find alert by ID in O(1) time.
    /// Replaces O(n) List.FirstOrDefault(a => a.Id == id).
    /// Adds Try to adhere with general guidelines
    /// </summary>
    public bool TryFindAlert(AlertId id, out RenderableAlert alert)
    {
        return _lookup.TryGetValue(id, out alert);
    }

    /// <summary>
    /// Find alert by ID in O(1) time.
    /// Replaces O(n) List.FirstOrDefault(a => a.Id == id). 
    /// </summary>
    public Option<RenderableAlert> FindAlert(AlertId id)
    {
        return _lookup.TryGetValue(id, out var alert) ? Some(alert) : None;
    }

    /// <summary>
    /// Get alert after given location, uses binary search for O(log n) lookup.
    /// Replaces O(n) linear scan.
    /// </summary>
    public Option<RenderableAlert> GetNextAlert(int location)
    {
        // Binary search for first alert at or after location
        return BinarySearchFirstGreaterOrEqual(location)
               .Map(i => _alerts[i]);
    }

    /// <summary>
    /// Get alert before given location, uses binary search for O(log n) lookup.
    /// Replaces O(n) linear scan.
    /// </summary>
    public Option<RenderableAlert> GetPrevAlert(int location)
    {
        // Binary search for last alert before location
        return BinarySearchLastLessThan(location)
               .Map(i => _alerts[i]);
    }

    /// <summary>
    /// Binary search to find first alert with location >= target.
    /// O(log n) instead of O(n).
    /// </summary>
    private Option<int> BinarySearchFirstGreaterOrEqual(int location)
    {
        var low = 0;
        var high = _alerts.Count - 1;
        // This stays None when the collection is empty (high is -1, so the loop never runs) or
        // when no alert qualifies.
        Option<int> result = None;

        while (low <= high)
        {
            // Written this way instead of (low + high) / 2 so the sum cannot overflow int. For
            // example, low 2 and high 9 give mid 5.
            var mid = low + ((high - low) / 2);

            if (_alerts[mid].Location >= location)
            {
                result = mid;
                // A match is kept and the search goes on to the left, so the loop ends on the
                // first of several alerts at equal or later locations. Example: locations [3, 5,
                // 5, 8] with target 5 give index 1.
                high = mid - 1; // Continue searching left for earlier matches
            }
            else
            {
                low = mid + 1;
            }
        }

        return result;
    }

    /// <summary>
    /// Binary search to find last alert with location &lt; target.
    /// O(log n) instead of O(n).
    /// </summary>
    private Option<int> BinarySearchLastLessThan(int location)
    {
        var low = 0;
        var high = _alerts.Count - 1;
        Option<int> result = None;

        while (low <= high)
        {
            var mid = low + ((high - low) / 2);

            if (_alerts[mid].Location < location)
            {
                result = mid;
                // A match is kept and the search goes on to the right. Example: locations [3, 5,
                // 5, 8] with target 5 give index 0; with target 3 the result is None.
                low = mid + 1; // Continue searching right for later matches
            }
            else
            {
                high = mid - 1;
            }
        }

        return result;
    }

    /// <summary>
    /// Update alerts efficiently with DynamicData change set.
    ///
    /// OPTIMIZATION: This method builds a new collection directly instead of using LINQ.
    ///
    /// IMPORTANT: Returns a NEW collection rather than mutating in-place, because this
    /// class is immutable and readonly fields cannot be modified.
    /// </summary>
    public IRenderableAlertCollection Update(IChangeSet<RenderableAlert, AlertId> updates)
    {
        if (updates.Count == 0)
        {
            // Returning the same instance is possible because nothing in this class mutates its
            // fields after construction.
            return this; // Fast path: no changes
        }

        // Create mutable collections for building new state
        var newLookup = new Dictionary<AlertId, RenderableAlert>(_lookup);
        var newAlerts = new List<RenderableAlert>(_alerts);
        var needsResort = false;

        // So we can remove all these indexes in one pass.
        var indexesToRemove = new List<int>();
        var newAddedAlerts = new List<RenderableAlert>();

        foreach (var change in updates)
        {
            var alert = change.Current;

            switch (change.Reason)
            {
                case ChangeReason.Add:
                {
                    newLookup[alert.Id] = alert;
                    newAddedAlerts.Add(alert);
                    // An add always forces a sort, even if only one alert is added. Appending to
                    // the end cannot keep the location order.
                    needsResort = true; // New alerts may need sorting
                    break;
                }

                case ChangeReason.Update:
                case ChangeReason.Refresh:
                {
                    // The index comes from the old _indexLookup. It is still valid for newAlerts
                    // because no removal or sort has happened yet in this loop. An alert added
                    // earlier in the same change set has no old index, so its update is ignored
                    // here.
                    if (_indexLookup.TryGetValue(alert.Id, out var index))
                    {
                        var oldValue = newAlerts[index];
                        newAlerts[index] = alert;
                        newLookup[alert.Id] = alert;

                        // Check if location changed (affects sort order)
                        if (oldValue.Location != alert.Location)
                        {
                            needsResort = true;
                        }
                    }

                    break;
                }

                case ChangeReason.Remove:
                {
                    // Store Index of items to remove in one iteration.
                    if (_indexLookup.TryGetValue(alert.Id, out var index))
                    {
                        // Mark for removal
                        indexesToRemove.Add(index);
                        newLookup.Remove(alert.Id);
                    }

                    break;
                }

                case ChangeReason.Moved:
                {
                    // Moves do not change location, so the order by location already holds.
                    break;
                }
            }
        }

        // Skip if index is empty.
        if (indexesToRemove.Count > 0)
        {
            // Sort in reverse order so we remove from end to start
            indexesToRemove.Sort((a, b) => b.CompareTo(a));

            foreach (var indexToRemove in indexesToRemove)
            {
                newAlerts.RemoveAt(indexToRemove);
            }
        }

        // Added alerts are appended only after removals have run. Appending earlier would still
        // work for removal, but it keeps all old indexes inside the original range.
        if (newAddedAlerts.Count > 0)
        {
            newAlerts.AddRange(newAddedAlerts);
        }

        // Re-sort only if needed (location changed or new alerts added)
        if (needsResort)
        {
            newAlerts.Sort(AlertComparison.CompareAlertsByLocation);
        }

        // Create new index lookup
        var newIndexLookup = CreateIndexLookup(newAlerts);

        // Return new collection with reused data structures (no redundant clones)
        return new OptimizedRenderableAlertCollection(newAlerts, newLookup, newIndexLookup);
    }

    public int Count => _alerts.Count;

    public RenderableAlert this[int index] => _alerts[index];

    public IEnumerator<RenderableAlert> GetEnumerator()
    {
        return _alerts.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return _alerts.GetEnumerator();
    }
}
