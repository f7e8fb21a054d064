/*
 * Describes the view model behind one alert card, exposed through INotifyPropertyChanged and
 * INotifyPropertyChanging so a bound view refreshes as values change. It covers the card's state
 * flags, its texts, its progress and its replacement choices. The card holds its source IAlert,
 * and UpdateAlert hands it a newer one. Replacements and SuggestedReplacement lead to
 * IReplacementViewModel instances, which point back through their CardViewModel property.
 * IsDisposedObservable and IsDisposed let holders notice when the card has been disposed.
 */
namespace Elvera.AddIn.Interfaces
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Reactive;
    using Elvera.AddIn.Interfaces.MultiRangeAlerts;
    using ReactiveUI;
    using INotifyPropertyChanging = System.ComponentModel.INotifyPropertyChanging;

    public interface ICardViewModel : IViewModel, INotifyPropertyChanged, INotifyPropertyChanging
    {
        bool IsEnabled { get; }
        /// <summary>
        /// Indicates if the alert is a Clarity alert used for Clarity AI Beta count
        /// </summary>
        bool IsClarityAIBeta { get; }
        bool IsBusy { get; set; }
        bool IsFocused { get; set; }
        bool IsPlagiarism { get; }
        bool IsCompleted { get; }
        bool IsRevertable { get; set; }
        bool WasReplaced { get; set; }
        bool WasIgnored { get; set; }
        bool WasMuted { get; set; }
        bool IsUnknownWord { get; set; }
        bool WasAddedToDictionary { get; set; }
        bool CanAddToDictionary { get; }
        bool CanMuteAlert { get; }

        string Category { get; }
        string Title { get; }
        string Details { get; }
        string Examples { get; }
        string Explanation { get; }
        string Reference { get; }
        string Todo { get; }
        bool ShowTransformInHeader { get; }
        /// <summary>
        /// A nullable bool, so it has a third state, null, besides true and false, and every
        /// consumer must handle all three.
        /// </summary>
        bool? IsSuggestedReplacementTooLong { get; }
        string ReplacementTooltip { get; }
        
        void UpdateAlert(IAlert alert);
        
        double Progress { get; }
        string ProgressMessage { get; }

        ObservableCollection<IReplacementViewModel> Replacements { get; }
        IReplacementViewModel SuggestedReplacement { get; }

        IAlert Alert { get; }
        AlertType AlertType { get; }
        double OriginalProgress { get; }
        ISubAlert SubAlert { get; }
        double RelatedTextPositionY { get; }
        int CardYInScreen { get; set; }
        IPaidModeViewModel PaidModeViewModel { get; }
        ReactiveCommand CopyPlagiarismReferenceData { get; }

        IObservable<Unit> IsDisposedObservable { get; }
        bool IsDisposed { get; }

        string FixedSentence { get; }
        string HighlightedFixedSentence { get; }
    }
}
