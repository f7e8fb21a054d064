/*
 * ReactiveUI view model behind the ribbon: per-category alert counts, enable and menu flags and
 * badge state feed ribbon controls, and Invalidated is a Unit stream a host can watch to refresh
 * them. User actions arrive through ReactiveCommands, and child view models cover settings,
 * proofit, muted alerts and tone detection.
 */
using ReactiveUI;
using System;
using System.Reactive;
using System.Reactive.Subjects;

namespace Elvera.AddIn.Interfaces {
    public interface IRibbonViewModel : IViewModel, System.IDisposable {
        IObservable<Unit> Invalidated { get; }
        bool IsChecksGroupEnabled { get; set; }
        bool CheckingEnabled { get; }
        bool GenreMenuEnabled { get; }
        bool MutedAlertsMenuEnabled { get; }
        bool MutedAlertsIsZeroState { get; }
        int ContextualSpellingAlertCount { get; }
        int GrammarAlertCount { get; }
        int PlagiarismAlertCount { get; }
        int PunctuationAlertCount { get; }
        int SentenceStructureAlertCount { get; }
        int StyleAlertCount { get; }
        int VocabularyUseAlertCount { get; }
        int AdvancedIssuesAlertCount { get; }
        IOutcomeAlertCounterViewModel OutcomeAlertCounter { get; }
        IToneDetectorIconViewModel ToneDetectorIcon { get; }
        int? PlagiarismPercent { get; }
        bool ShowGreenCheckMarks { get; }
        ICheckingSettings CheckingSettings { get; set; }
        ReactiveCommand<object, Unit> DisableChecking { get; }
        ReactiveCommand<object, Unit> EnableChecking { get; }
        ReactiveCommand<object, Unit> SetSpellcheckingGoals { get; }
        ReactiveCommand<object, Unit> SetSpellcheckingGenre { get; }
        ISettingsViewModel SettingsViewModel { get; }
        IProofitViewModel ProofitViewModel { get; }
        IMutedAlertsViewModel MutedAlertsViewModel { get; }
        /// <summary>
        /// A method, not a property, so each call may build or look up the view model.
        /// </summary>
        IToneDetectorViewModel GetToneDetectorViewModel();

        bool ShowEnableButtonErrorCounter { get; }
        int EnableButtonErrorCount { get; }
        bool ShowIsProtectedBadge { get; }
        IDocumentSpecificTrackingClient Tracking { get; }

        /// <summary>
        /// A Subject is both observer and observable, so one side can push track-changes clicks
        /// while others subscribe.
        /// </summary>
        Subject<bool> TrackChangesClicked { get; }
        /// <summary>
        /// Result type equals parameter type, so subscribers see which popup type was clicked.
        /// </summary>
        ReactiveCommand<FreemiumPopUpWindowType, FreemiumPopUpWindowType> FreemiumClicked { get; }
        ReactiveCommand<Unit, Unit> HideFreemiumClicked { get; }
        IDocumentProofitStorage DocumentProofitStorage { get; }

        IAddInChildInstance AddInChildInstance { get; }
    }
}
