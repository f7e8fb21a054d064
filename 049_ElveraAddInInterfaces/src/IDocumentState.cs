namespace Elvera.AddIn.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Batteries;
    using Elvera.Api.Data;
    using Elvera.Api.Interfaces;
    using LanguageExt;
    using Elvera.AddIn.Interfaces.MultiRangeAlerts;
    using Elvera.AddIn.Interfaces.ToneDetector;

    /// <summary>
    /// Read side of a document's checking state. Most values are observable properties so the UI
    /// can bind to changes.
    /// </summary>
    public interface IDocumentState
    {
        // alerts storage

        /// <summary>
        /// Gets an observable sequence of currently visible alerts.
        /// </summary>
        ObservableCollection<IMultirangeAlert> VisibleAlerts { get; }
        /// <summary>
        /// Emits the alerts whose top position changed.
        /// </summary>
        IObservable<IEnumerable<IMultirangeAlert>> MultirangeAlertTopChanged { get; }

        // state

        /// <summary>
        /// Gets an observable of available spellchecking session for this document.
        /// </summary>
        IObservable<ISpellcheckingSession> SpellcheckingSession { get; }

        /// <summary>
        /// Current state of the spellchecking session.
        /// </summary>
        IObservableProperty<SpellcheckingModelState> State { get; }

        /// <summary>
        /// Gets an observable of the averall alerts score.
        /// </summary>
        IObservableProperty<int?> PlagiarismPercent { get; }
        /// <summary>
        /// None means no score is available, which is not a score of zero.
        /// </summary>
        IObservableProperty<Option<int>> CheckingScore { get; }
        IObservableProperty<Option<OutcomeScores>> OutcomeScores { get; }

        IObservableProperty<IToneEmotions> Emotions { get; }

        bool DocumentIsEmpty { get; }

        IAlerts Alerts { get; }

        /// <summary>
        /// Gets the length of document based on visitor.
        /// Can be None in case of algorithm exception or simple small amount of words (~2) because of cut text in some cases.
        /// </summary>
        IObservableProperty<Option<int>> DocumentLength { get; }

        /// <summary>
        /// A separate value from DocumentLength, with its own Option.
        /// </summary>
        IObservableProperty<Option<int>> TextLength { get; }
    }

    /// <summary>
    /// Each check is an Option: None means not yet known, and Some(false) means checked and found
    /// not to be so. Dispose it when done.
    /// </summary>
    public interface IDocumentValidator : IDisposable
    {
        IObservableProperty<Option<bool>> DocumentIsReadonly { get; }
        IObservableProperty<Option<bool>> DocumentIsProtected { get; }
        IObservableProperty<Option<bool>> DocumentIsAzureProtected { get; }
    }
}
