/*
 * Builds one alert entry from API sub-alert data. The entry holds a context range trimmed by
 * offsets computed from the alternatives' operations, the highlight ranges, and the alternatives
 * themselves. It lists its ranges, compares itself with other sub-alerts, and carries layout state
 * (Top, PositionInfo, StartUnit) that callers set.
 */
using System.Collections.Generic;
using System.Linq;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.MultiRangeAlerts;
using Elvera.AddIn.Utils;
using Elvera.Api.Data;
using Elvera.Batteries;

namespace Elvera.AddIn.Model.MultiRangeAlerts
{
    public class SubAlert : ISubAlert
    {
        public SubAlert(IAlert parentAlert, Api.Data.SubAlert saData)
        {
            // Each instance gets a fresh LocalId from IdGenerator, independent of the API data.
            LocalId = IdGenerator.GetNextId();
            ParentAlert = parentAlert;
            HighlightText = saData.highlightText;
            Label = saData.label?.Value ?? string.Empty;

            var transformJson = saData.transformJson;
            // Alternatives count only when the list exists and has at least one entry. Otherwise
            // both offsets are 0 and the alternatives list is empty.
            var hasAnyAlternatives = transformJson?.alternatives?.Value != null
                                     && transformJson.alternatives.Value.Any();

            // For each alternative, takes the operations before the first Retain with null
            // attributes and sums the Retain lengths among them. For example, Retain 3 with
            // attributes, then an insert, then plain Retain 5 gives 3. The smallest value over all
            // alternatives is used.
            var replacementContextStartOffSet = hasAnyAlternatives
                ? transformJson.alternatives.Value.Select(
                        a => a.operations
                            .TakeWhile(o => !(o is Api.Data.TransformJsonAlternativeOp.Retain retain && retain.attributes == null))
                            .Sum(o => (o is Api.Data.TransformJsonAlternativeOp.Retain retain) ? retain.retain : 0))
                    .Min()
                : 0;
            // For each alternative, keeps the operations up to and including the last plain Retain
            // and sums their Retain and Delete lengths, then subtracts that sum from the context
            // length. For example, context 10 to 30 with Retain 4, Delete 2, plain Retain 6 and
            // then an insert gives 20 - 12 = 8. The minimum over all alternatives is used.
            var replacementContextEndOffSet = hasAnyAlternatives
                ? transformJson.alternatives.Value.Select(
                        a => transformJson.context.end - transformJson.context.start - 
                             a.operations
                                 .Reverse()
                                 .SkipWhile(o => !(o is Api.Data.TransformJsonAlternativeOp.Retain retain && retain.attributes == null))
                                 .Reverse()
                                 .Sum(o => (o is Api.Data.TransformJsonAlternativeOp.Retain retain)
                                     ? retain.retain
                                     : (o is Api.Data.TransformJsonAlternativeOp.Delete del) ? del.delete : 0)
                        )
                    .Min()
                : 0;
            // Context is null when the API data has no context, and then GetAllAlertRanges lists
            // only the highlights.
            Context = transformJson?.context != null
                ? new Context(transformJson.context, replacementContextStartOffSet, replacementContextEndOffSet)
                : null;

            // Each highlight is positioned against the same context. When transformJson is null
            // the list is empty.
            highlights = transformJson?.highlights
                          .Select(h => (IHighlight)new Highlight(h, transformJson.context))
                          .ToList() 
                      ?? new List<IHighlight>();

            // Every alternative receives the shared start offset and the context length, so it
            // relies on Context being set whenever alternatives exist.
            alternatives = hasAnyAlternatives
                ? transformJson.alternatives.Value.Select(a =>
                        (IAlternative)new Alternative(a, Label, replacementContextStartOffSet, Context.Length))
                    .ToList()
                : new List<IAlternative>();
        }

        public long LocalId { get; }
        public IAlertRange Context { get; private set; }
        public string HighlightText { get; }
        public string Label { get; }
        public IAlert ParentAlert { get; private set; }

        private readonly List<IAlternative> alternatives;
        public IReadOnlyList<IAlternative> Alternatives => alternatives;

        private readonly List<IHighlight> highlights;
        public IReadOnlyList<IHighlight> Highlights => highlights;

        public XUnit StartUnit { get; set; }

        public IReadOnlyList<IAlertRange> GetAllAlertRanges()
        {
            var ranges = new List<IAlertRange>();

            if (Context != null)
            {
                ranges.Add(Context);
            }

            // Order matters to callers: the context, when present, comes first and the highlights
            // follow.
            ranges.AddRange(Highlights);

            return ranges;
        }

        public IReadOnlyList<IMultirangeAlert> GetAllMultirangeAlerts()
        {
            return new List<IMultirangeAlert> { this };
        }

        public void UpdateParentAlert(IAlert newParentAlert)
        {
            ParentAlert = newParentAlert;
        }

        public bool SimilarTo(IMultirangeAlert multirangeAlert)
        {
            // Any alert that is not an ISubAlert is never similar.
            if (!((multirangeAlert as ISubAlert) is ISubAlert subAlert))
            {
                return false;
            }

            if (Label != subAlert.Label)
            {
                return false;
            }

            // This alert's replaced text, or its plain text when there is none, is compared with
            // the other alert's plain text.
            if ((this.Context.ReplacedText ?? this.Context.Text) != subAlert.Context.Text)
            {
                return false;
            }

            if (HighlightText != subAlert.HighlightText)
            {
                return false;
            }

            // Alternatives are compared without regard to order.
            if (!Alternatives.EqualsUnsorted(subAlert.Alternatives))
            {
                return false;
            }

            // The global start position is compared only after every text check has matched.
            return GetRelevantGlobalStart(this) == GetRelevantGlobalStart(subAlert);
        }

        public void FixExpendedToLeftRanges() =>
            GetAllAlertRanges().ToList().ForEach(alertRange => alertRange.FixExpendedToLeftRange());

        private int GetRelevantGlobalStart(IMultirangeAlert ma)
        {
            // Returns 0 when no unit is found for the alert.
            return XAlert.GetAlertRangeUnit(ma)?.GetMultirangeAlertGlobalStart(ma) ?? 0;
        }

        public int Top { get; set; }
        public List<AlertPositionInfo> PositionInfo { get; set; }
        public bool IsPositionRelative { get; set; }
        /// <summary>
        /// Requires PositionInfo to be set before this is read.
        /// </summary>
        public bool HasFocusedHighlight => PositionInfo.Any(pos => pos.Type == MarkerPlacementType.FOCUSED);
    }
}
