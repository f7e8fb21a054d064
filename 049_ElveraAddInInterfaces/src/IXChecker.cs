/*
 * Declares the operation modes and the checker contract. Start, SubmitIfNeeded,
 * ForcedPlagiarismSubmit, ClearDiffsToSubmit and Stop drive the checker, while observables report
 * received, changed and removed alerts, finished revisions, text diffs and emotions, and
 * observable properties hold the session and scores.
 */
using System;
using Elvera.Api.Data;
using Elvera.Api.Interfaces;
using Elvera.Batteries;
using LanguageExt;
using System.Runtime.CompilerServices;
using Elvera.AddIn.Interfaces.ToneDetector;

namespace Elvera.AddIn.Interfaces
{
  /// <summary>
  /// Unknown is zero and the default; similar ideas appear under distinct members, such as
  /// TrialUser and Trial, so code must match the exact one.
  /// </summary>
  public enum OperationMode
  {
    Unknown,
    NoDocument,
    Connecting,
    TrialUser,
    PaidUser,
    FreemiumUser,
    CouldNotLogIn,
    ClaimedUser,
    None,
    Initializing,
    Loading,
    NoAccount,
    Claimed,
    Trial,
    TrialExpired,
    Freemium,
    Premium,
    Off,
    Automatic,
    ActiveMvp,
    ActiveDryrun,
    UpsellMvp
  }

  public interface IXChecker : IDisposable
  {
    bool IsChecking { get; }

    bool PlagiarismEnabled { get; set; }

    IObservable<Removed> AlertRemoved { get; }

    IObservable<IToneEmotions> Emotions { get; }

    IObservable<AlertChanges> AlertChanges { get; }

    /// <summary>
    /// Each alert arrives with its revision and two Actions, one per positive or negative result.
    /// </summary>
    IObservable<(int Revision, Alert Alert, (Action PositiveResult, Action NegativeResult) Actions)> AlertReceived { get; }

    IObservable<(Finished FinishedRevision, int Revision, TimeSpan CheckTime, int AlertsCount, int SubmitLength)> FinishedRevision { get; }

    IObservable<(int Revision, int PrevSentRevision)> FinishedPlagiarismRevision { get; }
    IObservable<ITextDiff> TextChanged { get; }

    ObservableProperty<ISpellcheckingSession> SpellcheckingSession { get; }

    ObservableProperty<Option<OutcomeScores>> OutcomeScores { get; }

    ObservableProperty<Option<int>> CheckingScore { get; }

    void Start();

    void SubmitIfNeeded();

    void ForcedPlagiarismSubmit();

    void ClearDiffsToSubmit();
    void Stop();
  }
}
