/*
 * Backs the main sidebar. It holds the visible alert cards, the document status, scores and
 * counters, and the commands that card buttons invoke. FocusAlertCommand, PerformReplacement,
 * IgnoreAlert, Undo, AddToDictionary and MuteAlert take an object parameter supplied by the view.
 * FocusedVisibleCard streams the focused card with its sub-alert, and
 * CardRelatedTextPositionYChanged streams cards whose text position moved.
 */
namespace Elvera.AddIn.Interfaces
{
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Reactive;
    using Elvera.AddIn.Interfaces.MultiRangeAlerts;
    using ReactiveUI;
    using Elvera.Api.Data;
    using INotifyPropertyChanging = System.ComponentModel.INotifyPropertyChanging;

    public interface IPaidModeViewModel : IViewModel, INotifyPropertyChanged, INotifyPropertyChanging, IDisposable
    {
        IObservable<IEnumerable<ICardViewModel>> CardRelatedTextPositionYChanged { get; }
        ZeroState ZeroState { get; }
        ZeroState ZeroStateDelayed { get; }
        IStatusViewModel DocumentProcessorStatus { get; }
        Rectangle OfficeWindowDimensions { get; }
        int RemainingCachedAlerts { get; }
        int RemainingAdvancedIssuesAlerts { get; }
        int? PlagiarismPercent { get; }
        IOutcomeAlertCounterViewModel OutcomeAlertCounter { get; }
        IToneDetectorIconViewModel ToneDetectorIconViewModel { get; }

        int CorrectedAlerts { get; }
        ReactiveList<ICardViewModel> VisibleAlerts { get; }
        /// <summary>
        /// The double is nullable, so a focus event may arrive with no position value.
        /// </summary>
        IObservable<(ICardViewModel,ISubAlert,double?)> FocusedVisibleCard { get; }
        ICheckingSettings CheckingSettings { get; }
        OutcomeScores OutcomeScores { get; }

        ReactiveCommand<object, Unit> FocusAlertCommand { get; }
        ReactiveCommand<object, Unit> PerformReplacement { get; }
        ReactiveCommand<object, Unit> IgnoreAlert { get; }
        ReactiveCommand<object, Unit> Undo { get; }
        ReactiveCommand<object, Unit> AddToDictionary { get; }
        ReactiveCommand<object, Unit> MuteAlert { get; }

        ReactiveCommand ShowNextAlertsBlockCommand { get; }
        ReactiveCommand<object, Unit> ShowNextSubAlertsBlockCommand { get; }
        ReactiveCommand<object, Unit> ShowPrevSubAlertsBlockCommand { get; }

        bool IsBusy { get; }
        
        bool IsLastUserFreemium { get; }

        bool ShowFreemiumMessageBar { get; }
        bool ShowUnmuteDescription { get; }

        /// <summary>
        /// Takes an int, matching the line count of IDocumentProcessor.ScrollDocumentView.
        /// </summary>
        ReactiveCommand<int, Unit> ScrollDocumentView { get; }
        ReactiveCommand FreemiumLearnMore { get; }
        ReactiveCommand FreemiumClose { get; }
        ReactiveCommand<object, Unit> UnmuteDescriptionGotIt { get; }
        ReactiveCommand<object, Unit> UnmuteDescriptionClose { get; }
        ReactiveCommand BackToAllAlerts { get; }
        
        ISideEffectViewModel SideEffectFreemium { get; }
        /// <summary>
        /// Fully qualified ReactiveCommand that takes Unit and returns Unit, so it carries no input
        /// or result.
        /// </summary>
        ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> OpenToneDetectorWindow { get; }
    }
}
