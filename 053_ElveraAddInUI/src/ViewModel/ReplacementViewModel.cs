/*
 * Builds the view model for one replacement suggestion on a card. It keeps the alert/alternative
 * pairs being applied, the text before and after the change, and splits the alternative's edit
 * operations into left and right display parts. The single-alternative constructor reads the old
 * text from the alert's context and pairs each edit operation with the slice of text it covers via
 * CalculateFixedText. It then passes that sequence to FillTransformParts. The merged constructor
 * never fills transform parts, so its arrow always stays collapsed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.MultiRangeAlerts;
using Elvera.AddIn.UI.UtilsUI;
using Elvera.Logging;
using ReactiveUI;

namespace Elvera.AddIn.UI.ViewModel
{
    public class ReplacementViewModel : ReactiveObject, IReplacementViewModel
    {
        /// <summary>
        /// Shared logger, used by CalculateFixedText when an operation runs past the end of the
        /// text.
        /// </summary>
        private static readonly ILoggerEx Log = Elvera.Logging.Logging.GetLogger<ReplacementViewModel>();

        /// <summary>
        /// Set once by either constructor and read only by ArrowVisibility.
        /// </summary>
        private readonly bool isSuggestedReplacement;

        private bool replaceableIsVisible;
        
        /// <summary>
        /// The single-alternative constructor adds exactly one pair here; the merged constructor
        /// replaces the list with a copy of the pairs passed to it.
        /// </summary>
        private List<Tuple<IMultirangeAlert, IAlternative>> replacementAssignments = new List<Tuple<IMultirangeAlert, IAlternative>>();

        public ReplacementViewModel(
            CardViewModel cardViewModel, 
            IMultirangeAlert multirangeAlert, 
            IAlternative alternative, 
            bool isSuggestedReplacement,
            string oldTextForTesting = null)
        {
            this.isSuggestedReplacement = isSuggestedReplacement;

            ReplacementLabel = alternative.ReplacementLabel;
            // The test string is used only when the alert or its context is null. OldText can
            // still end up null, which CalculateFixedText treats as empty.
            OldText = multirangeAlert?.Context?.Text ?? oldTextForTesting;
            NewText = alternative.Apply(OldText);
            replaceableIsVisible = !string.IsNullOrWhiteSpace(OldText);
            replacementAssignments.Add(new Tuple<IMultirangeAlert, IAlternative>(multirangeAlert, alternative));

            this.CardViewModel = cardViewModel;

            // Must come after OldText is assigned, because the deleted and kept slices are cut
            // from that text.
            FillTransformParts(CalculateFixedText(alternative, OldText));
        }

        /// <summary>
        /// used for merged replacements
        /// </summary>
        public ReplacementViewModel(
            CardViewModel cardViewModel,
            string label,
            IList<Tuple<IMultirangeAlert, IAlternative>> replacementAssignmentsParam,
            bool isSuggestedReplacement)
        {
            this.isSuggestedReplacement = isSuggestedReplacement;

            ReplacementLabel = label;
            NewText = label;

            // A null alert or context in any pair throws here, unlike the other constructor's
            // null-conditional access.
            var alternativeResults = replacementAssignmentsParam.Select(
                ra => ra.Item2.Apply(ra.Item1.Context.Text));

            // Identical results appear once, so pairs giving "house", "house" and "home" produce
            // "house; home".
            OldText = string.Join("; ", alternativeResults.Distinct());
            replaceableIsVisible = !string.IsNullOrWhiteSpace(OldText);
            this.replacementAssignments = replacementAssignmentsParam.ToList();

            this.CardViewModel = cardViewModel;
        }

        public TransformPartViewModel[] LeftTransformParts { get; private set; }

        public TransformPartViewModel[] RightTransformParts { get; private set; }

        public IReadOnlyList<Tuple<IMultirangeAlert, IAlternative>> ReplacementAssignments => replacementAssignments;

        public ICardViewModel CardViewModel { get; private set; }
        
        public string Suffix { get; private set; }

        public string Prefix { get; private set; }
        
        public string OldText { get; private set; }

        public string NewText { get; private set; }

        public string ReplacementLabel { get; private set; }

        public bool ReplacementIsVisible { get; private set; }
        
        public bool OldTextEmphasis { get; private set; }
        
        public bool NewTextEmphasis { get; private set; }

        public Visibility ReplaceableVisibility
        {
            get
            {
                // Collapsed when the old text is null, empty or whitespace.
                return replaceableIsVisible ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility ArrowVisibility
        {
            get
            {
                // Needs both sides filled, which happens only when the operations contain both a
                // delete and an insert that are not Equals.
                if (LeftTransformParts != null && RightTransformParts != null && isSuggestedReplacement)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        public bool OldTextIsShort { get; private set; }
        
        /// <summary>
        /// Null parts give null from Any, and comparing with true turns that into false.
        /// </summary>
        public bool IsRightTransformPartsContainDelete => RightTransformParts?.Any(tp => tp.IsDelete) == true;

        private void FillTransformParts(IEnumerable<AlternativeOpWithText> alternativeOpsWithText)
        {
            var opsWithText = alternativeOpsWithText.ToList();

            AlternativeOpWithText firstDelete = opsWithText.FirstOrDefault(
                a => a.AlternativeOp.AlternativeOpType == AlternativeOpType.Non_Equals && 
                    a.AlternativeOp.IsDelete);

            AlternativeOpWithText firstInsert = opsWithText.FirstOrDefault(
                a => a.AlternativeOp.AlternativeOpType == AlternativeOpType.Non_Equals &&
                    a.AlternativeOp.IsInsert);

            // With neither a delete nor an insert, both part arrays stay null.
            if (firstDelete == null && firstInsert == null)
            {
                return;
            }

            var firstDeleteIndex = firstDelete != null ? opsWithText.IndexOf(firstDelete) : -1;
            var firstInsertIndex = firstInsert != null ? opsWithText.IndexOf(firstInsert) : -1;

            if (firstDeleteIndex >= 0 && firstInsertIndex >= 0)
            {
                // a delete and an insert
                // suggestion view will have a pair of transform parts
                // e.g. left side will be "big" and right side will be "house"
                // if there is only delete or only insert then the left or right part will be null

                int biggerIndex = Math.Max(firstDeleteIndex, firstInsertIndex);

                // Example: with the ops [Equals "the ", Delete "big", Insert "house", Equals "."],
                // biggerIndex is 2. The left part skips the leading Equals and gives [Delete
                // "big"]. The right part takes from index 2 and trims the trailing Equals, giving
                // [Insert "house"].
                var leftPart = opsWithText
                    .Take(biggerIndex)
                    .SkipWhile(a => a.AlternativeOp.AlternativeOpType == AlternativeOpType.Equals)
                    .ToArray();

                var rightPart = opsWithText
                    .Skip(biggerIndex)
                    .TrimEndWhile(a => a.AlternativeOp.AlternativeOpType == AlternativeOpType.Equals)
                    .ToArray();
                
                var leftTransformParts = TransformParser.ParseFromAlternativeOps(leftPart).ToArray();
                var rightTransformParts = TransformParser.ParseFromAlternativeOps(rightPart).ToArray();

                // When the insert comes before the delete, the two halves are swapped. The delete
                // side is therefore always shown on the left.
                LeftTransformParts = firstDeleteIndex < firstInsertIndex ? leftTransformParts : rightTransformParts;
                RightTransformParts = firstDeleteIndex < firstInsertIndex ? rightTransformParts : leftTransformParts;
            }
            else
            {
                // only one of delete or insert
                LeftTransformParts = null;

                // Only leading and trailing Equals are dropped. Equals ops between changes stay in
                // the right part.
                var rightPart = opsWithText 
                    .SkipWhile(a => a.AlternativeOp.AlternativeOpType == AlternativeOpType.Equals)
                    .TrimEndWhile(a => a.AlternativeOp.AlternativeOpType == AlternativeOpType.Equals);

                RightTransformParts = TransformParser.ParseFromAlternativeOps(rightPart).ToArray();
            }
        }

        private static IEnumerable<AlternativeOpWithText> CalculateFixedText(IAlternative alternative, string oldText)
        {
            var originalText = oldText ?? string.Empty;
            var offset = 0;

            // The iterator is lazy, so the offset advances only as FillTransformParts enumerates
            // it. FillTransformParts does this once, through ToList.
            foreach (var alternativeOp in alternative.AlternativeOps)
            {
                // An insert consumes no characters of the old text, so the offset stays where it
                // was.
                if (alternativeOp.IsInsert)
                {
                    // insert his own text
                    yield return new AlternativeOpWithText(alternativeOp, alternativeOp.TextToInsert);
                }
                else
                {
                    string originalTextWhichDeleted = string.Empty;

                    // Example: with oldText "a big house", an Equals of length 2 yields "a " and
                    // moves the offset to 2. A following Delete of length 3 then yields "big".
                    if (offset + alternativeOp.Length <= originalText.Length)
                    {
                        originalTextWhichDeleted = originalText.Substring(offset, alternativeOp.Length);
                    }
                    else
                    {
                        Log.Debug(
                            "Failed to calculate text to delete. " +
                            "The most probably user changed the context text." +
                            $"text.Length = '{originalText.Length}', offset = {offset}, " +
                            $"alternativeOp.Length = {alternativeOp.Length}.");
                    }

                    // The offset advances even when the slice fails. Later operations keep their
                    // positions by length, and each one past the end also yields an empty string.
                    offset += alternativeOp.Length;

                    yield return new AlternativeOpWithText(alternativeOp, originalTextWhichDeleted);
                }
            }
        }
    }
}
