/*
 * Keeps alerts' text positions in step with edits to the text. UpdateAlertList applies every
 * operation to each alert through an UpdateBox. Changed alerts are written back and recorded as
 * updates, while alerts that throw AlertNoLongerValidException are removed from the list and
 * recorded as removals. For each non-empty operation, the alert's own range is first shifted or
 * remapped. Then its transform context, highlights and alternatives are adjusted, with the
 * operation projected into context-relative positions for the last two. An edit inside an alert's
 * range is kept only for alerts of one simple shape; any other alert is dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elvera.Services.CoreApi.Enums;
using Elvera.Services.CoreApi.Models;
using Elvera.Utils;
using Elvera.Utils.CollectionUpdateTracking;
using TextOperation = Elvera.Services.CoreApi.Models.CapiTextOperation;

namespace Elvera.Services.CoreApi.Utils
{
    public static class AlertUpdateUtils
    {
        /// <summary>
        /// The list is changed in place. The index moves on only when an alert is kept, so after a
        /// RemoveAt the next alert is checked at the same index. Example: if B in [A, B, C] becomes
        /// invalid, the list ends as [A, C] with a removal recorded under B's Id.
        /// </summary>
        public static CollectionUpdates<Alert> UpdateAlertList(IList<Alert> alerts, IEnumerable<TextOperation> operations)
        {
            var updates = new CollectionUpdatesBuilder<Alert>();
            var index = 0;
            while (index < alerts.Count)
            {
                var alert = new UpdateBox<Alert>(alerts[index]);
                try
                {
                    UpdateAlert(ref alert, operations);
                    if (alert.HasChanges)
                    {
                        updates.Update(alert.Current.Id, alert.Current);
                        alerts[index] = alert.Current;
                    }

                    ++index;
                }
                catch (AlertNoLongerValidException)
                {
                    updates.Remove(alert.Current.Id);
                    alerts.RemoveAt(index);
                }
            }

            return updates.Build();
        }

        /// <summary>
        /// Operations run in sequence, each against positions already moved by the earlier ones.
        /// </summary>
        public static void UpdateAlert(ref UpdateBox<Alert> alert, IEnumerable<TextOperation> operations)
        {
            foreach (var op in operations)
            {
                UpdateAlert(ref alert, op);
            }
        }

        private static void UpdateAlert(ref UpdateBox<Alert> alert, TextOperation operation)
        {
            // An empty insert or delete changes no positions, so it is ignored.
            if (operation.Text.Length == 0)
            {
                return;
            }

            // The range is handled first. The transform is then adjusted with the same unprojected
            // operation.
            UpdateAlertRange(ref alert, operation);
            if (alert.Current.Transform != null)
            {
                var transform = alert.Current.Transform.Value;
                if (UpdateAlertTransform(ref transform, operation))
                {
                    alert.Update().Transform = transform;
                }
            }
        }

        /// <summary>
        /// Example for insert: an alert at [10, 15] with "abc" inserted at 10 becomes [13, 18]. An
        /// insert at 12 goes through the shape check, and one at 15 or later is ignored. Example
        /// for delete: removing 4 chars at 2 moves [10, 15] to [6, 11]. Other operation types throw
        /// InvalidOperationException.
        /// </summary>
        private static void UpdateAlertRange(ref UpdateBox<Alert> alert, TextOperation operation)
        {
            switch (operation.Type)
            {
                case TextOperation.OperationType.Insert:
                    if (operation.Position <= alert.Current.Begin)
                    {
                        ShiftAlertRange(ref alert, operation.Text.Length);
                    }
                    else if (operation.Position < alert.Current.End)
                    {
                        if (CheckAlertSafeToApplyTextOperations(alert.Current))
                        {
                            ApplyTextOperationsToAlert(ref alert, operation);
                        }
                        else
                        {
                            throw new AlertNoLongerValidException();
                        }
                    }

                    break;

                case TextOperation.OperationType.Delete:
                    if (operation.Position + operation.Text.Length <= alert.Current.Begin)
                    {
                        ShiftAlertRange(ref alert, -operation.Text.Length);
                    }
                    else if (operation.Position < alert.Current.End)
                    {
                        if (CheckAlertSafeToApplyTextOperations(alert.Current))
                        {
                            ApplyTextOperationsToAlert(ref alert, operation);
                        }
                        else
                        {
                            throw new AlertNoLongerValidException();
                        }
                    }

                    break;

                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// True only for an updatable alert that has a transform with no alternatives (null or
        /// empty) and exactly one highlight. All four positions must be set, and the alert range
        /// must equal the highlight range. Only then can one remapped range be written to both
        /// pairs.
        /// </summary>
        private static bool CheckAlertSafeToApplyTextOperations(Alert alert)
        {
            return alert.Updatable
                && alert.Transform != null
                && alert.Transform.Value.Alternatives?.Any() != true
                && alert.Transform.Value.Highlights.Length == 1
                && alert.Begin != null
                && alert.End != null
                && alert.HighlightBegin != null
                && alert.HighlightEnd != null
                && alert.Begin == alert.HighlightBegin
                && alert.End == alert.HighlightEnd;
        }

        /// <summary>
        /// The shape check has already made both highlight positions non-null, so the fallback to 0
        /// is not hit here. A range the utility reports invalid drops the alert.
        /// </summary>
        private static void ApplyTextOperationsToAlert(ref UpdateBox<Alert> alert, TextOperation operation)
        {
            var range = new TextRange(alert.Current.HighlightBegin ?? 0, alert.Current.HighlightEnd ?? 0);
            try
            {
                if (TextRangeUpdateUtils.UpdateRange(ref range, operation))
                {
                    alert.Update().Begin = range.Start;
                    alert.Update().End = range.End;
                    alert.Update().HighlightBegin = range.Start;
                    alert.Update().HighlightEnd = range.End;
                }
            }
            catch (TextRangeUpdateUtils.TextRangeNoLongerValidException)
            {
                throw new AlertNoLongerValidException();
            }
        }

        /// <summary>
        /// The offset is negative for deletions, and all four positions move together.
        /// </summary>
        private static void ShiftAlertRange(ref UpdateBox<Alert> alert, int offset)
        {
            alert.Update().Begin += offset;
            alert.Update().End += offset;
            alert.Update().HighlightBegin += offset;
            alert.Update().HighlightEnd += offset;
        }

        /// <summary>
        /// The projection uses the context's bounds before the context itself is moved. The context
        /// takes the operation in full-text positions, while highlights and alternatives take the
        /// projected, context-relative one. ArrayExtensions.Update works on copies, so arrays the
        /// previous alert value still points to stay unchanged.
        /// </summary>
        private static bool UpdateAlertTransform(ref AlertTransform transform, TextOperation operation)
        {
            var updated = false;
            var adjustedOperation = ProjectCapiTextOperation(operation, transform.Context);

            try
            {
                if (TextRangeUpdateUtils.UpdateRange(ref transform.Context, operation))
                {
                    updated = true;
                }
            }
            catch (TextRangeUpdateUtils.TextRangeNoLongerValidException)
            {
                throw new AlertNoLongerValidException();
            }

            // A null projection means the edit misses the context interior, so only the context
            // may have moved.
            if (adjustedOperation == null)
            {
                return updated;
            }

            if (ArrayExtensions.Update(ref transform.Highlights, (ref AlertTransformHighlight x) => UpdateHighlight(ref x, adjustedOperation.Value)))
            {
                updated = true;
            }

            if (transform.Alternatives != null && ArrayExtensions.Update(ref transform.Alternatives, (ref AlertTransformAlternative x) => UpdateAlternative(ref x, adjustedOperation.Value)))
            {
                updated = true;
            }

            return updated;
        }

        /// <summary>
        /// The operation is a value copy, so changing it here does not affect the caller's. Example
        /// for insert: with context [20, 30], an insert at 25 becomes position 5, while inserts at
        /// 20 or 30 give null. Example for delete: deleting "abcdefgh" at 16 is clipped to "efgh"
        /// at 20, then moved to position 0.
        /// </summary>
        private static TextOperation? ProjectCapiTextOperation(TextOperation operation, AlertTransformContext context)
        {
            switch (operation.Type)
            {
                case TextOperation.OperationType.Insert:
                    if (operation.Position <= context.Start || operation.Position >= context.End)
                    {
                        return null;
                    }

                    operation.Position -= context.Start;
                    return operation;

                case TextOperation.OperationType.Delete:
                    if (operation.Position + operation.Text.Length <= context.Start || operation.Position >= context.End)
                    {
                        return null;
                    }

                    if (operation.Position < context.Start)
                    {
                        var adjust = context.Start - operation.Position;
                        operation.Position += adjust;
                        operation.Text = operation.Text.Substring(adjust);
                    }

                    if (operation.Position + operation.Text.Length > context.End)
                    {
                        operation.Text = operation.Text.Substring(0, context.End - operation.Position);
                    }

                    operation.Position -= context.Start;
                    return operation;

                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Turns the range utility's failure into the exception that removes the alert.
        /// </summary>
        private static bool UpdateHighlight(ref AlertTransformHighlight highlight, TextOperation operation)
        {
            try
            {
                return TextRangeUpdateUtils.UpdateRange(ref highlight, operation);
            }
            catch (TextRangeUpdateUtils.TextRangeNoLongerValidException)
            {
                throw new AlertNoLongerValidException();
            }
        }

        /// <summary>
        /// index walks the alternative in the text's positions: retain and delete ops advance it,
        /// and insert ops do not. An edit at an insert point or inside or on the edge of a delete
        /// span makes the alert invalid. A retain covering the position, with both ends inclusive,
        /// grows or shrinks. The array is cloned once, before the first write. Example: with
        /// [retain 5, delete 3], inserting "xy" at 2 makes the retain 7. Deleting 4 chars at 3 cuts
        /// the retain to 3 and carries 2 chars on to position 5, which lands on the delete and
        /// throws.
        /// </summary>
        private static bool UpdateAlternative(ref AlertTransformAlternative alternative, TextOperation operation)
        {
            var updated = false;
            var processed = true;
            var index = 0;

            for (var opIndex = 0; processed && opIndex < alternative.Operations.Length; ++opIndex)
            {
                var length = alternative.Operations[opIndex].Length;
                switch (alternative.Operations[opIndex].Type)
                {
                    case QuillOperationType.Insert:
                        if (operation.Position == index)
                        {
                            throw new AlertNoLongerValidException();
                        }

                        break;

                    case QuillOperationType.Delete:
                        if (operation.Position >= index && operation.Position <= index + length)
                        {
                            throw new AlertNoLongerValidException();
                        }

                        index += length;
                        break;

                    case QuillOperationType.Retain:
                        if (operation.Position >= index && operation.Position <= index + length)
                        {
                            if (!updated)
                            {
                                alternative.Operations = (QuillTextOperation[])alternative.Operations.Clone();
                            }

                            updated = true;
                            switch (operation.Type)
                            {
                                case TextOperation.OperationType.Insert:
                                    alternative.Operations[opIndex].Length += operation.Text.Length;
                                    // Text is only present if PopulateText filled it, so the
                                    // null-conditional keeps the length change even without text.
                                    alternative.Operations[opIndex].Text = alternative.Operations[opIndex].Text?.Insert(operation.Position - index, operation.Text);
                                    processed = false;
                                    break;

                                case TextOperation.OperationType.Delete:
                                    var left = index + length - operation.Position;
                                    var delta = Math.Min(left, operation.Text.Length);

                                    alternative.Operations[opIndex].Length -= delta;
                                    alternative.Operations[opIndex].Text = alternative.Operations[opIndex].Text?.Remove(operation.Position - index, delta);
                                    if (left < operation.Text.Length)
                                    {
                                        // The leftover part of the deletion moves to the end of
                                        // this retain and carries into the following ops.
                                        operation.Text = operation.Text.Substring(left);
                                        operation.Position += left;
                                    }
                                    else
                                    {
                                        processed = false;
                                    }

                                    break;
                            }
                        }

                        index += length;
                        break;
                }
            }

            return updated;
        }

        /// <summary>
        /// UpdateAlertList catches this and removes the alert, but callers of the public
        /// UpdateAlert get it directly.
        /// </summary>
        public class AlertNoLongerValidException : Exception {}
    }
}
