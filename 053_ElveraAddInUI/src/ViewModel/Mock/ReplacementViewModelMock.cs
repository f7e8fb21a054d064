/*
 * Holds fixed replacement data for a card. The constructor maps its optional arguments onto
 * getter-only properties, supplies an empty assignment list, and makes the replaceable area and
 * the arrow visible. It also computes once whether the right-hand transform parts include a
 * deletion. Members it does not set, such as CardViewModel, Prefix and Suffix, stay null or false.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.MultiRangeAlerts;
using System.Windows;
using System.Linq;
using ReactiveUI;

namespace Elvera.AddIn.UI.ViewModel.Mock
{
    public class ReplacementViewModelMock : IReplacementViewModel
    {
        public ReplacementViewModelMock(string label = null, string labelSamples = null, TransformPartViewModel[] leftTransformParts = null, TransformPartViewModel[] rightTransformParts = null, IReadOnlyList<System.Tuple<IMultirangeAlert, IAlternative>> replacementAssignments = null)
        {
            // label becomes NewText and labelSamples becomes OldText; with no arguments both are
            // null.
            NewText = label;
            OldText = labelSamples;
            LeftTransformParts = leftTransformParts;
            RightTransformParts = rightTransformParts;
            // A null argument becomes a new empty list, so ReplacementAssignments is never null.
            ReplacementAssignments = replacementAssignments  ?? new List<System.Tuple<IMultirangeAlert, IAlternative>>();
            ReplaceableVisibility = Visibility.Visible;
            ArrowVisibility = Visibility.Visible;
            // This is evaluated only here. Null right parts give false, and two parts where the
            // second has IsDelete set give true.
            IsRightTransformPartsContainDelete = RightTransformParts != null && RightTransformParts.Any(tp => tp.IsDelete);
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangingEventHandler PropertyChanging;
        public IReadOnlyList<System.Tuple<IMultirangeAlert, IAlternative>> ReplacementAssignments { get; }
        public ICardViewModel CardViewModel { get; }
        public string Suffix { get; }
        public string Prefix { get; }
        public string OldText { get; }
        public string NewText { get; }
        public string ReplacementLabel { get; }
        public Visibility ReplaceableVisibility { get; }
        public bool ReplacementIsVisible { get; }
        public Visibility ArrowVisibility { get; }
        public bool OldTextEmphasis { get; }
        public bool NewTextEmphasis { get; }
        public bool OldTextIsShort { get; }
        public bool IsRightTransformPartsContainDelete { get; }
        public TransformPartViewModel[] LeftTransformParts { get; }
        public TransformPartViewModel[] RightTransformParts { get; }
    }
}
