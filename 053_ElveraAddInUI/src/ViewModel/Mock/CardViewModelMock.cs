/*
 * Supplies an ICardViewModel whose values are fixed when it is constructed, with no behaviour
 * behind them. The constructor copies its arguments into getter-only properties and derives a few
 * more: the first replacement, the alert's type and first sub-alert, and a fallback paid-mode
 * model. Nothing in the class raises PropertyChanged or PropertyChanging, so views bound to it
 * never hear of later sets of the settable flags.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.MultiRangeAlerts;
using System.Collections.ObjectModel;
using ReactiveUI;
using ISubAlert = Elvera.AddIn.Interfaces.MultiRangeAlerts.ISubAlert;
using System.Linq;

namespace Elvera.AddIn.UI.ViewModel.Mock
{
    public class CardViewModelMock : ICardViewModel
    {
        /// <summary>
        /// alert must be non-null because its AlertType and SubAlerts are read here, and
        /// replacements must be non-null for FirstOrDefault and the copy; an empty list is
        /// accepted.
        /// </summary>
        public CardViewModelMock(string title, string explanation, string url, string reference,
            IList<IReplacementViewModel> replacements, IAlert alert, double progress, IPaidModeViewModel paidModeViewModel,
            bool? isFullSentenceRewrite = null, string fixedSentence = null, string highlightedFixedSentence = null)
        {
            Title = title;
            Explanation = explanation;
            Url = url;
            Reference = reference;
            // The first entry becomes the suggestion, so [A, B] yields A and an empty list yields
            // null.
            SuggestedReplacement = replacements.FirstOrDefault();
            // ObservableCollection copies the items, so later changes to the caller's list do not
            // reach Replacements.
            Replacements = new ObservableCollection<IReplacementViewModel>(replacements);
            Alert = alert;
            AlertType = alert.AlertType;
            OriginalProgress = 0.0;
            Progress = progress;
            // With no paid-mode model given, a fresh PaidModeViewModelMock is created, so
            // PaidModeViewModel is never null.
            PaidModeViewModel = paidModeViewModel ?? new PaidModeViewModelMock();
            // Only the first sub-alert is exposed; an alert without sub-alerts leaves SubAlert
            // null.
            SubAlert = Alert.SubAlerts.FirstOrDefault();
            // A null flag counts as false, so the property is never null.
            IsFullSentenceRewrite = isFullSentenceRewrite ?? false;
            FixedSentence = fixedSentence;
            HighlightedFixedSentence = highlightedFixedSentence;
            IsClarityAIBeta = true;
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangingEventHandler PropertyChanging;
        /// <summary>
        /// Getter-only properties that the constructor never assigns keep their defaults of false,
        /// null or 0.
        /// </summary>
        public bool IsEnabled { get; }
        public bool IsBusy { get; set; }
        public bool IsFocused { get; set; }
        public bool IsPlagiarism { get; }
        public bool IsCompleted { get; }
        public bool IsRevertable { get; set; }
        public bool WasReplaced { get; set; }
        public bool WasIgnored { get; set; }
        public bool WasMuted { get; set; }
        public bool IsUnknownWord { get; set; }
        public bool WasAddedToDictionary { get; set; }
        public bool CanAddToDictionary { get; }
        public bool CanMuteAlert { get; }
        public string Category { get; }
        public string Title { get; }
        public string Details { get; }
        public string Examples { get; }
        public string Explanation { get; }
        public string Reference { get; }
        public string Url { get; }
        public SpellcheckingApp SpellcheckingApp { get; }
        public string Todo { get; }
        public bool ShowTransformInHeader { get; }
        public bool? IsSuggestedReplacementTooLong { get; }
        public string ReplacementTooltip { get; }
        public ObservableCollection<IReplacementViewModel> Replacements { get; }
        public IReplacementViewModel SuggestedReplacement { get; }
        public IAlert Alert { get; }
        public AlertType AlertType { get; }
        public double OriginalProgress { get; }
        public ISubAlert SubAlert { get; }
        public double RelatedTextPositionY { get; }
        public int CardYInScreen { get; set; }
        public IPaidModeViewModel PaidModeViewModel { get; }
        public double Progress { get; }
        public string ProgressMessage { get; }
        public ReactiveCommand CopyPlagiarismReferenceData { get; }

        public IObservable<System.Reactive.Unit> IsDisposedObservable { get; }
        public bool IsDisposed { get; }

        public bool IsFullSentenceRewrite { get; }

        public string FixedSentence { get; }

        public string HighlightedFixedSentence { get; }

        public bool IsClarityAIBeta { get; set; }

        /// <summary>
        /// Does nothing, so Alert, AlertType and SubAlert keep the values taken from the
        /// constructor's alert.
        /// </summary>
        public void UpdateAlert(IAlert alert)
        {
        }
    }
}
