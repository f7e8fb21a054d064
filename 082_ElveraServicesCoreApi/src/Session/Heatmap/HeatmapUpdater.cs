/*
 * Keeps the current set of heatlines keyed by id string and reports each change to it as a
 * CollectionUpdates. Heatlines arriving in a heatmap are first rebased against pending text edits,
 * then merged: listed ids are removed, stored heatlines overlapping a new one are dropped, and the
 * new ones are stored. Text edits alone rebase the stored heatlines, updating the ones whose range
 * moved and removing the ones that no longer fit. A single lock covers every read and write of the
 * stored set.
 */
using System.Collections.Generic;
using System.Linq;
using Elvera.Common.Batteries.CollectionChanges;
using Elvera.Common.Data;
using Elvera.Domain.QuillDelta;
using Elvera.Services.CoreApi.Models;
using Elvera.Utils;
using LanguageExt;
using static LanguageExt.Prelude;
using Range = Elvera.Utils.Range;

namespace Elvera.Services.CoreApi.Session.Heatmap
{
    public class HeatmapUpdater
    {
        /// <summary>
        /// Guards _heatlines. Both update paths and Reset take it, so reading, rebasing and writing
        /// back the stored set happen as one step.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Keys are the heatline Id as a string; for example, Id 42 is stored under "42".
        /// </summary>
        private Dictionary<string, RawHeatline> _heatlines = new Dictionary<string, RawHeatline>();

        public CollectionUpdates<string, RawHeatline> UpdateHeatlines(RawHeatmap heatmap, Seq<Operation> textChanges)
        {
            // Update and Add are treated alike. Both are rebased and then stored under their own
            // ids.
            var newHeatlines = heatmap.Update.Concat(heatmap.Add);
            var remainingModified = GetRemainingModifiedHeatlines(newHeatlines, textChanges);
            // All kept incoming heatlines: those with a rebased range first, then those left
            // unchanged.
            var modified = remainingModified.Rights().Concat(remainingModified.Lefts());

            var updatesBuilder = new CollectionUpdatesBuilder<string, RawHeatline>();
            lock (_lock)
            {
                // An id is reported as removed only if it was actually stored.
                heatmap.Remove.ForEach(id =>
                {
                    var idKey = id.ToString();
                    if (_heatlines.Remove(idKey)) updatesBuilder.Remove(idKey);
                });
                // This runs after the explicit removals and before the incoming heatlines are
                // stored. Run after storing, each new heatline would overlap itself and be
                // removed.
                FindLocalIntersectingHeatlineIds(modified).ForEach(id =>
                {
                    var idKey = id.ToString();
                    if (_heatlines.Remove(idKey)) updatesBuilder.Remove(idKey);
                });
                foreach (var modifiedHeatline in modified)
                {
                    var idKey = modifiedHeatline.Id.ToString();
                    // Overwrites any entry with the same id, so a heatline sent again replaces the
                    // earlier one.
                    _heatlines[idKey] = modifiedHeatline;
                    updatesBuilder.Add(idKey, modifiedHeatline);
                }
            }

            return updatesBuilder.Build();
        }

        public CollectionUpdates<string, RawHeatline> UpdateHeatlines(Seq<Operation> textChanges)
        {
            var updatesBuilder = new CollectionUpdatesBuilder<string, RawHeatline>();
            // No edits means nothing can move, so an empty result is returned without taking the
            // lock.
            if (textChanges.IsEmpty)
            {
                return updatesBuilder.Build();
            }

            CollectionUpdates<string, RawHeatline> updates;
            lock (_lock)
            {
                // Rebased heatlines are recorded as Updated while their ids are produced.
                // Heatlines that were left unchanged contribute only their id.
                var prunedHeatlines = GetRemainingModifiedHeatlines(_heatlines.Values.ToList(), textChanges)
                    .Map(remainingModified =>
                        remainingModified.Match(
                            modified =>
                            {
                                updatesBuilder.Update(modified.Id.ToString(), modified);
                                return modified.Id.ToString();
                            },
                            remaining => remaining.Id.ToString()));
                // Stored ids missing from the surviving set are reported as removed. These are
                // heatlines with empty text or ones that RangeRebase dropped. The surviving ids
                // are consumed here, so Build has to come after this statement.
                _heatlines.Keys.Except(prunedHeatlines).Iter(updatesBuilder.Remove);
                updates = updatesBuilder.Build();
                // The dictionary is changed only from the built updates, so the stored state
                // matches exactly what is returned.
                updates.Removed.ForEach(id => { _heatlines.Remove(id.ToString()); });
                updates.Updated.ForEach(heatline => { _heatlines[heatline.Value.Id.ToString()] = heatline.Value; });
            }

            return updates;
        }

        public void Reset()
        {
            lock (_lock)
            {
                _heatlines.Clear();
            }
        }

        /// <summary>
        /// Heatlines with empty text are dropped first. For each remaining heatline, an absent
        /// result from UpdateRange drops it, a new range yields Right with a moved copy, and an
        /// empty inner result yields Left with the original unchanged. The result is materialized
        /// so it can be enumerated more than once.
        /// </summary>
        private IEnumerable<Either<RawHeatline, RawHeatline>> GetRemainingModifiedHeatlines(
            IEnumerable<RawHeatline> heatlines, Seq<Operation> textChanges) =>
            heatlines
                .Where(heatline => !string.IsNullOrEmpty(heatline.Text))
                .Map(heatline =>
                    RangeRebase.UpdateRange(new Common.Data.Range(heatline.Begin, heatline.End), textChanges)
                        .Map(relevantRange => relevantRange.Match(
                            newRange => Right<RawHeatline, RawHeatline>(WithRange(heatline, newRange)),
                            () => Left<RawHeatline, RawHeatline>(heatline))))
                .Somes()
                .ToList();

        /// <summary>
        /// Collects ids of stored heatlines whose range intersects any given heatline with positive
        /// length. A missing or zero-length intersection does not count. The set keeps each id
        /// once, even when several new heatlines overlap it.
        /// </summary>
        private List<int> FindLocalIntersectingHeatlineIds(
            IEnumerable<RawHeatline> newHeatlines)
        {
            var intersectingHeatlines = new HashSet<int>();
            foreach (var newHeatline in newHeatlines)
            {
                var range = new Range(newHeatline.Begin, newHeatline.End);
                _heatlines.Values.Where(h => range.Intersection(new Range(h.Begin, h.End))?.Length > 0)
                    .ForEach(h => { intersectingHeatlines.Add(h.Id); });
            }

            return intersectingHeatlines.ToList();
        }

        /// <summary>
        /// Sets Begin and End from the new range's Start and End on the object returned by Clone.
        /// </summary>
        internal static RawHeatline WithRange(RawHeatline oldHeatline, Common.Data.Range newRange)
        {
            var newHeatline = (oldHeatline.Clone() as RawHeatline);
            newHeatline.Begin = newRange.Start;
            newHeatline.End = newRange.End;
            return newHeatline;
        }
    }
}
