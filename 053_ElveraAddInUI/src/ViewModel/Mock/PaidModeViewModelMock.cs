/*
 * Provides an IPaidModeViewModel with no logic behind it. Apart from the document processor
 * status, every property keeps its type's default: counters read 0, flags read false, and
 * commands, observables and VisibleAlerts are null. CardViewModelMock creates one of these when it
 * is given no paid-mode model. No code here raises PropertyChanged or PropertyChanging, and
 * Dispose releases nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.MultiRangeAlerts;
using System.Windows;
using System.Drawing;
using ReactiveUI;
using Elvera.Api.Data;
using ISubAlert = Elvera.AddIn.Interfaces.MultiRangeAlerts.ISubAlert;

namespace Elvera.AddIn.UI.ViewModel.Mock
{
    public class PaidModeViewModelMock : IPaidModeViewModel
    {

        public IObservable<IEnumerable<ICardViewModel>> CardRelatedTextPositionYChanged { get; }
        public ZeroState ZeroState { get; }
        public ZeroState ZeroStateDelayed { get; }

        /// <summary>
        /// Rectangle is a System.Drawing struct, so this reads as an empty rectangle at the origin
        /// with zero width and height.
        /// </summary>
        public Rectangle OfficeWindowDimensions { get; }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangingEventHandler PropertyChanging;
        /// <summary>
        /// This is the only initialized member. It reports the first-check-in-progress state for
        /// the whole life of the object, because nothing replaces it.
        /// </summary>
        public IStatusViewModel DocumentProcessorStatus { get; } =
            new StatusViewModel(SpellcheckingModelState.FirstCheckInProgress);
        public int RemainingCachedAlerts { get; }
        public int RemainingHiddenAlerts { get; }
        public int RemainingAlerts { get; }
        public int RemainingAdvancedIssuesAlerts { get; }
        /// <summary>
        /// Because this is nullable, it reads as null rather than 0, unlike the other counters.
        /// </summary>
        public int? PlagiarismPercent { get; }
        public IOutcomeAlertCounterViewModel OutcomeAlertCounter { get; }
        public IToneDetectorIconViewModel ToneDetectorIconViewModel { get; }
        public int CorrectedAlerts { get; }
        /// <summary>
        /// This is null rather than an empty list, because no card collection is ever created here.
        /// </summary>
        public ReactiveList<ICardViewModel> VisibleAlerts { get; }
        public IObservable<(ICardViewModel, ISubAlert, double?)> FocusedVisibleCard { get; }
        public ICheckingSettings CheckingSettings { get; }
        public OutcomeScores OutcomeScores { get; }
        /// <summary>
        /// None of the command properties is created anywhere in this class, so each one reads as
        /// null.
        /// </summary>
        public ReactiveCommand<object, System.Reactive.Unit> FocusAlertCommand { get; }
        public ReactiveCommand<object, System.Reactive.Unit> PerformReplacement { get; }
        public ReactiveCommand<object, System.Reactive.Unit> IgnoreAlert { get; }
        public ReactiveCommand<object, System.Reactive.Unit> Undo { get; }
        public ReactiveCommand<object, System.Reactive.Unit> AddToDictionary { get; }
        public ReactiveCommand<object, System.Reactive.Unit> MuteAlert { get; }
        public ReactiveCommand<object, System.Reactive.Unit> UnMuteAlert { get; }
        public ReactiveCommand ShowNextAlertsBlockCommand { get; }
        public ReactiveCommand<object, System.Reactive.Unit> ShowNextSubAlertsBlockCommand { get; }
        public ReactiveCommand<object, System.Reactive.Unit> ShowPrevSubAlertsBlockCommand { get; }
        public bool IsBusy { get; }
        public bool IsLastUserFreemium { get; }
        public bool ShowFreemiumMessageBar { get; }
        public bool ShowUnmuteDescription { get; }
        public ReactiveCommand<int, System.Reactive.Unit> ScrollDocumentView { get; }
        public ReactiveCommand FreemiumLearnMore { get; }
        public ReactiveCommand FreemiumClose { get; }
        public ReactiveCommand<object, System.Reactive.Unit> UnmuteDescriptionGotIt { get; }
        public ReactiveCommand<object, System.Reactive.Unit> UnmuteDescriptionClose { get; }
        public ReactiveCommand BackToAllAlerts { get; }
        public ISideEffectViewModel SideEffectFreemium { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> OpenToneDetectorWindow { get; }
        /// <summary>
        /// With no subscriptions or resources to release, calling this any number of times has no
        /// effect.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
