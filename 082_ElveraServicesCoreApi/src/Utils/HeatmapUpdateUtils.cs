/*
 * Keeps heatline ranges in step with text edits, following the same pattern as alert updates. Each
 * heatline is copied into an UpdateBox, and every non-empty operation is applied in order through
 * TextRangeUpdateUtils. Changed heatlines are written back and recorded under their Id as a
 * string. Ones whose range the utility rejects are removed from both the list and the updates.
 * There is no shape check, so every case goes through the range utility.
 */
using System;
using System.Collections.Generic;
using Elvera.Services.CoreApi.Models;
using Elvera.Utils.CollectionUpdateTracking;
using TextOperation = Elvera.Services.CoreApi.Models.CapiTextOperation;

namespace Elvera.Services.CoreApi.Utils
{
    internal static class HeatmapUpdateUtils
    {
        public static CollectionUpdates<RawHeatline> UpdateHeatlineList(IList<RawHeatline> heatlines, IEnumerable<TextOperation> operations)
        {
            var updates = new CollectionUpdatesBuilder<RawHeatline>();
            // The index advances only when a heatline is kept, because RemoveAt moves the next one
            // into the current slot.
            var index = 0;
            while (index < heatlines.Count)
            {
                var heatline = new UpdateBox<RawHeatline>(heatlines[index]);
                try
                {
                    UpdateHeatline(ref heatline, operations);
                    if (heatline.HasChanges)
                    {
                        updates.Update(heatline.Current.Id.ToString(), heatline.Current);
                        heatlines[index] = heatline.Current;
                    }

                    ++index;
                }
                catch (HeatlineNoLongerValidException)
                {
                    updates.Remove(heatline.Current.Id.ToString());
                    heatlines.RemoveAt(index);
                }
            }

            return updates.Build();
        }

        public static void UpdateHeatline(ref UpdateBox<RawHeatline> heatline, IEnumerable<TextOperation> operations)
        {
            foreach (var op in operations)
            {
                // Empty operations leave every position unchanged and are skipped.
                if (op.Text.Length > 0)
                {
                    UpdateHeatlineRange(ref heatline, op);
                }
            }
        }

        private static void UpdateHeatlineRange(ref UpdateBox<RawHeatline> heatline, TextOperation operation)
        {
            var range = new TextRange(heatline.Current.Begin, heatline.Current.End);
            try
            {
                // Begin and End are written only when the utility reports a change, so untouched
                // heatlines keep HasChanges false. A rejected range becomes
                // HeatlineNoLongerValidException.
                if (TextRangeUpdateUtils.UpdateRange(ref range, operation))
                {
                    heatline.Update().Begin = range.Start;
                    heatline.Update().End = range.End;
                }
            }
            catch (TextRangeUpdateUtils.TextRangeNoLongerValidException)
            {
                throw new HeatlineNoLongerValidException();
            }
        }

        public class HeatlineNoLongerValidException : Exception {}
    }
}
