/*
 * Rebases editor alerts onto a document after a batch of text operations. UpdateAlertList runs
 * UpdateAlert on each alert and records changed alerts as updates and vanished ones as removals in
 * a CollectionUpdatesBuilder. UpdateAlert moves the alert's document range with RangeRebase and
 * refuses a length change unless the alert passes a strict shape check. It then replays each
 * modification against the transform's context, highlights and alternatives. Throughout, None
 * discards the item, Right marks a changed value and Left an unchanged one, so only edited items
 * reach the update set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elvera.Common.Data;
using Elvera.Domain.QuillDelta;
using Elvera.Domain.Models.Transforms;
using Elvera.Services.CoreApi.Models;
using Elvera.Utils.CollectionUpdateTracking;
using LanguageExt;
using static LanguageExt.Prelude;

namespace Elvera.Services.CoreApi.Utils
{
    public static class AlertRebase
    {
        /// <summary>
        /// Returns the tracked updates together with the surviving alerts, changed ones first and
        /// unchanged ones after, so the input order is not kept.
        /// </summary>
        public static (CollectionUpdates<Alert> collectionUpdates, IEnumerable<Alert> alerts) UpdateAlertList(
            IEnumerable<Alert> alerts, 
            Seq<Operation> textChanges)
        {
            var collectionUpdatesBuilder = new CollectionUpdatesBuilder<Alert>();
            var updatedAlerts = alerts
                .Map(alert =>
                {
                    var result = AlertRebase.UpdateAlert(alert, textChanges);
                    // Iter on the Either only visits Right, so an unchanged (Left) alert produces
                    // no update, while a None result registers a removal and is then filtered out
                    // by Somes.
                    result.Match(
                        maybeChanged => maybeChanged.Iter(changedAlert => collectionUpdatesBuilder.Update(changedAlert.Id, changedAlert)),
                        () => collectionUpdatesBuilder.Remove(alert.Id));
                    return result;
                })
                .Somes()
                .ToList();

            return (collectionUpdatesBuilder.Build(), updatedAlerts.Rights().Concat(updatedAlerts.Lefts()));
        }


        /// <summary>
        /// Updates alert based on text operation which was applied to document
        /// </summary>
        /// <returns>Updated alert or none if alert is invalid</returns>
        public static Option<Either<Alert, Alert>> UpdateAlert(Alert originalAlert, Seq<Operation> textChanges)
        {
            // A missing Begin or End becomes 0 here.
            var initialAlertRange = new Range(originalAlert.Begin.GetValueOrDefault(), originalAlert.End.GetValueOrDefault());
            // An outer None from the rebase drops the alert. An inner Some means the range moved,
            // which must pass SafeChange before the transform is rebased and the ranges synced. An
            // inner None means the range stayed, so only a changed transform turns the alert into
            // Right.
            return RangeRebase.UpdateRange(initialAlertRange, textChanges)
                .Bind(maybeModifiedAlertRange =>
                    maybeModifiedAlertRange
                        .BiBind(
                            modifiedAlertRange =>
                                SafeChange(originalAlert, initialAlertRange, modifiedAlertRange)
                                    .Bind(_ => UpdateAlertTransform(originalAlert, textChanges)
                                        .Map(maybeNewTransform => GenerateUpdatedAlert(originalAlert, maybeNewTransform, initialAlertRange, modifiedAlertRange))),
                            () =>
                                UpdateAlertTransform(originalAlert, textChanges)
                                    .Map(maybeModifiedTransform => maybeModifiedTransform
                                        .Map(modifiedTransform => ApplyTransformToAlert(originalAlert, modifiedTransform))
                                        .ToEither(originalAlert))));
        }
        
        /// <summary>
        /// Accepts the new range when its length equals the old one, as in a pure shift such as
        /// 10..20 to 13..23. A resize is accepted only for alerts that pass
        /// CheckAlertSafeToApplyTextOperations; otherwise None removes the alert.
        /// </summary>
        private static Option<Range> SafeChange(Alert alert, Range currentRange, Range newRange)
        {
            return newRange.End - newRange.Start == currentRange.End - currentRange.Start ||
                   CheckAlertSafeToApplyTextOperations(alert)
                ? Some(newRange)
                : None;
        }

        /// <summary>
        /// True only for an updatable alert with a transform, no alternatives and exactly one
        /// highlight, whose Begin and End are set and equal to the highlight bounds.
        /// </summary>
        private static bool CheckAlertSafeToApplyTextOperations(Alert alert)
        {
            return alert.Updatable &&
                    alert.Transform.HasValue &&
                    (alert.Transform.Value.Alternatives == null || alert.Transform.Value.Alternatives.Any() == false) &&
                    alert.Transform.Value.Highlights.Length == 1 &&
                    alert.Begin != null &&
                    alert.End != null &&
                    alert.HighlightBegin != null && 
                    alert.HighlightEnd != null &&
                    alert.Begin == alert.HighlightBegin &&
                    alert.End == alert.HighlightEnd;
        }
        
        /// <summary>
        /// Folds each modification from Diff.TransformLabeled over the transform, starting from
        /// Some(None), meaning no change yet. Each step starts from the latest changed transform or
        /// else the alert's original one. A step that reports no change keeps the earlier result,
        /// and any step returning None makes the whole result None. An alert without a transform
        /// yields Some(None).
        /// </summary>
        private static Option<Option<Transform>> UpdateAlertTransform(Alert alert, Seq<Operation> textChanges)
        {
            if (alert.Transform.HasValue)
            {
                var initialTransform = alert.Transform.Value;
                return Diff.TransformLabeled(textChanges)
                    .Fold(
                        Some<Option<Transform>>(None),
                        (currentTransform, operation) => currentTransform
                            .Bind(transform => UpdateAlertTransform(transform.IfNone(initialTransform), operation)
                                .Map(next => next.IsSome ? next : transform)));
            }
            
            return Some<Option<Transform>>(None);
        }

        /// <summary>
        /// Converts a document-level operation into one relative to the transform context, or None
        /// when it misses the context. An insert must lie strictly between Start and End, so
        /// inserts on either boundary are ignored, while a delete only needs to overlap the
        /// context.
        /// </summary>
        private static Option<Modification> ProjectCapiTextOperation(Modification operation, TransformContext context)
        {
            switch (operation)
            {
                case InsertText insert:
                    return (insert.Position <= context.Start || insert.Position >= context.End)
                        ? None
                        : Some((Modification) new InsertText(insert.Position - context.Start, insert.Text));

                case DeleteText delete:
                    return (delete.Position + delete.Length <= context.Start || delete.Position >= context.End)
                        ? None
                        : Some((Modification) ClipDelete(delete));

                default:
                    // Only InsertText and DeleteText are handled; any other Modification throws.
                    throw new InvalidOperationException();
            }

            // Trims a delete to the context and shifts it to context coordinates. With context
            // 10..20, a delete at 8 of length 5 becomes position 0, length 3; a delete at 18 of
            // length 5 becomes position 8, length 2.
            DeleteText ClipDelete(DeleteText delete)
            {
                var position = delete.Position;
                var length = delete.Length;

                if (position < context.Start)
                {
                    var diff = context.Start - position;
                    position += diff;
                    length -= diff;
                }

                if (position + length > context.End)
                {
                    length = context.End - position;
                }

                position -= context.Start;

                return new DeleteText(position, length);
            }
        }

        /// <summary>
        /// An outer None from the rebase propagates and invalidates the whole transform. A moved
        /// highlight comes back as Right, an unaffected one as the original in Left.
        /// </summary>
        private static Option<Either<TransformHighlight, TransformHighlight>> UpdateHighlight(TransformHighlight highlight, Modification operation)
        {
            return RangeRebase.UpdateRange(new Range(highlight.Start, highlight.End), Seq(operation))
                .Map(maybeHighlight => maybeHighlight.Match<Either<TransformHighlight, TransformHighlight>>(
                    modifiedHighlight => Right(new TransformHighlight{ Start = modifiedHighlight.Start, End = modifiedHighlight.End }),
                    () => Left(highlight)));
        }

        /// <summary>
        /// Applies a context-relative operation to the alternative's Quill operations. index counts
        /// positions in the context text, so Remove and Keep advance it and Insert does not. An
        /// operation at an Insert position or touching a Remove span, ends included, returns None.
        /// </summary>
        private static Option<Either<TransformAlternative, TransformAlternative>> UpdateAlternative(TransformAlternative alternative, Modification operation)
        {
            bool altUpdated = false;
            bool operationApplied = true;
            var index = 0;
            for (var altIdx = 0; operationApplied && altIdx < alternative.Operations.Length; altIdx++)
            {
                var currentAltLength = alternative.Operations[altIdx].Length;
                switch (alternative.Operations[altIdx].Type)
                {
                    case QuillOperationType.Insert:
                        if (operation.Position == index)
                        {
                            return None;
                        }
                        break;
                    case QuillOperationType.Remove:
                        if (operation.Position >= index && operation.Position <= index + currentAltLength)
                        {
                            return None;
                        }

                        index += currentAltLength;
                        break;
                    case QuillOperationType.Keep:
                        if (operation.Position >= index && operation.Position <= index + currentAltLength)
                        {
                            if (!altUpdated)
                            {
                                // The array is cloned once, before the first in-place edit, and
                                // reassigned on the passed alternative.
                                alternative.Operations = (QuillOperation[]) alternative.Operations.Clone();
                            }

                            altUpdated = true;
                            switch (operation)
                            {
                                case InsertText insert:
                                    // The insert lands at its offset inside this Keep text and
                                    // stops the loop; a null Text stays null.
                                    alternative.Operations[altIdx].Text = alternative.Operations[altIdx].Text?.Insert(insert.Position - index, insert.Text);
                                    operationApplied = false;
                                    break;
                                case DeleteText delete:
                                    // currentAltshare is how much of this Keep lies between the
                                    // delete position and its end. With a Keep covering 5..9 and a
                                    // delete at 7 of length 5, the share is 2, so two characters
                                    // are removed at offset 2 and the rest continues as
                                    // DeleteText(9, 3) into the next segment.
                                    var currentAltshare = index + currentAltLength - delete.Position;
                                    var deleteLength = Math.Min(currentAltshare, delete.Length);
                                    alternative.Operations[altIdx].Text = alternative.Operations[altIdx].Text?.Remove(delete.Position - index, deleteLength);
                                    if (currentAltshare < delete.Length)
                                    {
                                        operation = new DeleteText(index + currentAltLength, delete.Length - currentAltshare);
                                    }
                                    else
                                    {
                                        operationApplied = false;
                                    }

                                    break;
                            }
                        }
                        index += currentAltLength;
                        break;
                }
            }

            // Right signals the alternative was edited; Left means the operation missed every Keep
            // segment.
            return altUpdated 
                ? Some<Either<TransformAlternative, TransformAlternative>>(Right(alternative))
                : Some<Either<TransformAlternative, TransformAlternative>>(Left(alternative));
        }

        /// <summary>
        /// Builds a new transform only when the context moved or some highlight or alternative
        /// changed; otherwise None means no change. Changed items are placed before unchanged ones.
        /// </summary>
        private static Option<Transform> CreateTransform(
            Transform originalTransform,
            Option<TransformContext> transformContext,
            IEnumerable<Either<TransformHighlight, TransformHighlight>> highlights,
            IEnumerable<Either<TransformAlternative, TransformAlternative>> alternatives)
        {
            if (transformContext.IsSome 
                || highlights.Rights().Any()
                || alternatives.Rights().Any())
            {
                return Some(new Transform
                {
                    Context = transformContext.IfNone(originalTransform.Context),
                    Highlights = highlights.Rights().Concat(highlights.Lefts()).ToArray(),
                    Alternatives = alternatives.Rights().Concat(alternatives.Lefts()).ToArray()
                });
            }
            return None;
        }

        /// <summary>
        /// Rebases one modification onto a transform. The context range is moved first. When the
        /// operation does not fall inside the context, the highlights and alternatives are kept,
        /// and only a moved context yields a new transform. Otherwise the projected operation is
        /// applied to every highlight and alternative, and Sequence turns any None among them into
        /// None for the whole transform.
        /// </summary>
        private static Option<Option<Transform>> UpdateAlertTransform(Transform originalTransform, Modification operation)
        {
            return RangeRebase.UpdateRange(new Range(originalTransform.Context.Start, originalTransform.Context.End), Seq(operation))
                .Bind(maybeContextRange =>
                {
                    var currentContext = maybeContextRange.Map(newContextRange => new TransformContext
                    {
                        Start = newContextRange.Start,
                        End = newContextRange.End
                    });
                    
                    return ProjectCapiTextOperation(operation, originalTransform.Context)
                        .Match(
                            adjustedOperation =>
                            {
                                var maybeHighlights = originalTransform.Highlights
                                    .Map(highlight => UpdateHighlight(highlight, adjustedOperation))
                                    .Sequence();

                                return maybeHighlights.Bind(highlights =>
                                {
                                    // A null Alternatives array is treated as empty.
                                    var originalAlternatives = Optional(originalTransform.Alternatives);

                                    return originalAlternatives.Match<Option<Option<Transform>>>(
                                        authAlternatives =>
                                        {
                                            var maybeAlternatives = authAlternatives.Map(alternative =>
                                                    UpdateAlternative(alternative, adjustedOperation))
                                                .Sequence();

                                            return maybeAlternatives.Map(
                                                alternatives =>
                                                    CreateTransform(originalTransform, currentContext, highlights, alternatives));
                                        },
                                        () => CreateTransform(originalTransform, currentContext, highlights,
                                            Enumerable.Empty<Either<TransformAlternative, TransformAlternative>>()));
                                });
                            },
                            () => Some(currentContext.Map(context => new Transform
                                {Context = context, Highlights = originalTransform.Highlights, Alternatives = originalTransform.Alternatives})));
                });
        }
        
        /// <summary>
        /// Always returns Right because this path runs only when the alert's range moved. Fields
        /// are set on the clone rather than on the input alert, and the original transform is kept
        /// when the rebase produced none.
        /// </summary>
        private static Either<Alert, Alert> GenerateUpdatedAlert(Alert alert, Option<Transform> maybeNewTransform,
            Range initialAlertRange, Range modifiedAlertRange)
        {
            var updatedAlert = alert.Clone() as Alert;
            SyncAlertRangesWithTransformRanges(updatedAlert!, initialAlertRange, modifiedAlertRange);

            updatedAlert!.Transform = maybeNewTransform
                .Map(t => (Transform?)t)
                .IfNoneUnsafe(alert.Transform);

            return Right(updatedAlert);
        }

        /// <summary>
        /// Used when the alert's range is unchanged but its transform was rebased.
        /// </summary>
        private static Alert ApplyTransformToAlert(Alert alert, Transform modifiedTransform)
        {
            var updatedAlert = alert.Clone() as Alert;
            
            updatedAlert!.Transform = modifiedTransform;

            return updatedAlert;
        }
        
        /// <summary>
        /// Sets Begin and End to the new range and shifts the highlight bounds by the same deltas.
        /// From 10..20 to 12..25, HighlightBegin 11 becomes 13 and HighlightEnd 18 becomes 23; a
        /// null highlight bound stays null.
        /// </summary>
        private static void SyncAlertRangesWithTransformRanges(Alert alert, Range initialRange, Range newRange)
        {
            var startDelta = newRange.Start - initialRange.Start;
            var endDelta = newRange.End - initialRange.End;

            alert.Begin = newRange.Start;
            alert.HighlightBegin = alert.HighlightBegin + startDelta;

            alert.End = newRange.End;
            alert.HighlightEnd = alert.HighlightEnd + endDelta;
        }
    }
}
