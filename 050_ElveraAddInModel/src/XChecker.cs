/*
 * Decides when edited text should be sent for checking, queues the resulting diffs, and submits
 * them one at a time from a background thread. Results come back as alerts, scores and completion
 * events, which are republished through observables. Callers invoke SubmitIfNeeded, which asks the
 * units object for a new revision when one of several triggers fires: a typing pause, a long
 * burst, a large paste, sentence-ending characters, or an applied alert. Start launches CheckLoop,
 * which about every 200 ms takes the queue head and hands it to the plagiarism or the text-change
 * submission, blocking until the send completes. The current session lives in
 * SpellcheckingSession, and each change to it moves the alert and emotion subscriptions and
 * disposes the replaced session. IsChecking is written both by the calling thread and by the check
 * thread and its continuations.
 */
namespace Elvera.AddIn.Model
{
	using System;
	using System.Collections.Concurrent;
	using System.Diagnostics;
	using System.Linq;
	using System.Reactive.Disposables;
	using System.Reactive.Linq;
	using System.Reactive.Subjects;
	using System.Reactive.Threading.Tasks;
	using System.Runtime.CompilerServices;
	using System.Threading;
	using System.Threading.Tasks;
	using ToneDetector;

	using global::LanguageExt;

	using Elvera.AddIn.Interfaces;
	using Elvera.AddIn.Interfaces.ToneDetector;
	using Elvera.Api.Data;
	using Elvera.Api.Interfaces;
	using Elvera.Batteries;
	using Elvera.Logging;

	using Alert = Elvera.Api.Data.Alert;
	using ThreadState = System.Threading.ThreadState;

	internal class XChecker : IXChecker
	{
		private readonly ILoggerEx log = Logging.GetLogger<XChecker>();
		/// <summary>
		/// Runs from the first change of a pending burst of edits until SubmitIfNeeded takes a
		/// revision and stops it.
		/// </summary>
		private readonly Stopwatch changeStopwatch = new Stopwatch();
		private readonly IFeaturesProvider featuresProvider;
		private readonly IXUnits units;
		private readonly IApiModel apiModel;
		private readonly IUserFeatures userFeatures;
		private readonly IContextualFeatures contextualFeatures;
		private readonly IRoundtripMetrics roundtripMetrics;
		private readonly IUserSettings userSettings;
		private readonly IAddInApplication addInApplication;
		private readonly IDisposable subscriptions;
		private readonly IDisposable spellcheckingSessionDisposable;
		private bool isAutoOpen;

		#region Constants

		/// <summary>
		/// Milliseconds: changeTimeout is the pause after the last seen change that triggers a
		/// submit, and maxChangeTimeout caps a whole burst even if typing never pauses.
		/// </summary>
		private const int changeTimeout = 1500;
		private const int maxChangeTimeout = 10000;
		private const int typingSpeed = 20;

		#endregion

		/// <summary>
		/// Stopwatch reading, in milliseconds, when RecheckNeeded was last seen during the current
		/// burst; the pause is measured from here.
		/// </summary>
		private long lastChangeTimestamp;

		private Thread checkThread;
		private CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
		private readonly object checkTaskSyncObj = new object();

		/// <summary>
		/// True while a text revision is queued or in flight; plagiarism completions use it to keep
		/// IsChecking true until that text check ends.
		/// </summary>
		private bool checkingNotPlagiarism;

		private Subject<Removed> alertRemoved = new Subject<Removed>();

		public IObservable<Removed> AlertRemoved => alertRemoved;

		private Subject<IToneEmotions> emotions = new Subject<IToneEmotions>();

		public IObservable<IToneEmotions> Emotions => emotions;

		private Subject<AlertChanges> alertChanges = new Subject<AlertChanges>();

		public IObservable<AlertChanges> AlertChanges => alertChanges;

		private Subject<(int Revision, Alert Alert, (Action PositiveResult, Action NegativeResult) Actions)> alertReceived =
			new Subject<(int Revision, Alert Alert, (Action PositiveResult, Action NegativeResult) Actions)>();

		public IObservable<(int Revision, Alert Alert, (Action PositiveResult, Action NegativeResult) Actions)> AlertReceived =>
			alertReceived;

		private Subject<(Finished FinishedRevision, int Revision, TimeSpan CheckTime, int AlertsCount, int SubmitLength)>
			finishedRevision =
				new Subject<(Finished FinishedRevision, int Revision, TimeSpan CheckTime, int AlertsCount, int SubmitLength)>();

		public IObservable<(Finished FinishedRevision, int Revision, TimeSpan CheckTime, int AlertsCount, int SubmitLength)>
			FinishedRevision => finishedRevision;

		private Subject<(int Revision, int PrevSentRevision)> finishedPlagiarism =
			new Subject<(int Revision, int PrevSentRevision)>();

		public IObservable<(int Revision, int PrevSentRevision)> FinishedPlagiarismRevision => finishedPlagiarism;

		private Subject<ITextDiff> textChanged = new Subject<ITextDiff>();
		public IObservable<ITextDiff> TextChanged => textChanged;

		public ObservableProperty<Option<int>> CheckingScore { get; } =
			new ObservableProperty<Option<int>>(Option<int>.None);

		public ObservableProperty<Option<OutcomeScores>> OutcomeScores { get; } =
			new ObservableProperty<Option<OutcomeScores>>(Option<OutcomeScores>.None);

		public ObservableProperty<ISpellcheckingSession> SpellcheckingSession { get; } =
			new ObservableProperty<ISpellcheckingSession>(null);

		/// <summary>
		/// Taken around removals only, so the peek-then-dequeue in DequeueIfHead cannot interleave
		/// with ClearDiffsToSubmit; enqueues do not take it.
		/// </summary>
		private readonly object diffsToSubmitLock = new object();

		private readonly ConcurrentQueue<XTextDiff> diffsToSubmit = new ConcurrentQueue<XTextDiff>();

		/// <summary>
		/// Counted in inserted text to decide whether a sentence or clause has ended and an early
		/// submit is worthwhile.
		/// </summary>
		private readonly char[] breakingChars = { '.', '!', '?', ':', ';', '\n' };

		public XChecker(IXUnits units, IApiModel apiModel, IFeaturesProvider featuresProvider,
			IDocumentTrackingProvider childTrackingProvider,
			IUserSettings userSettings, IAddInApplication addInApplication)
		{
			Guard.ArgumentNotNull(childTrackingProvider, nameof(childTrackingProvider));
			Guard.ArgumentNotNull(userSettings, nameof(userSettings));
			Guard.ArgumentNotNull(addInApplication, nameof(addInApplication));

			this.featuresProvider = featuresProvider.CheckIfNull(nameof(featuresProvider));
			this.units = units.CheckIfNull(nameof(units));
			this.userSettings = userSettings.CheckIfNull(nameof(userSettings));
			this.addInApplication = addInApplication.CheckIfNull(nameof(addInApplication));
			this.apiModel = apiModel.CheckIfNull(nameof(apiModel));

			// Feature objects are fetched once here and reused by CheckingToggles; IsAutoOpen
			// fetches user features again on every call.
			userFeatures = featuresProvider.GetUserFeatures();
			contextualFeatures = featuresProvider.GetContextualFeatures();
			roundtripMetrics = childTrackingProvider.GetTracking().Metrics.Roundtrip;

			// Both subscriptions exist before any session is set; the property starts at null,
			// which the helpers treat as no session.
			subscriptions = SubscribeToSpellcheckingSession(SpellcheckingSession);
			spellcheckingSessionDisposable = SubscribeToDisposeSpellcheckingSession(SpellcheckingSession);
		}

		public void Start()
		{
			lock(checkTaskSyncObj)
			{
				// Start does nothing while the existing thread is alive and not cancelled, so
				// repeated calls do not start a second loop.
				if(checkThread != null)
				{
					if(checkThread.IsAlive && !cancellationTokenSource.IsCancellationRequested)
					{
						return;
					}
				}

				// Reached when the old thread is dead or its token was cancelled; a thread still
				// running after cancellation is aborted so that only one loop remains.
				if(checkThread != null && checkThread.ThreadState != ThreadState.Stopped && checkThread.ThreadState != ThreadState.Aborted)
				{
					try
					{
						checkThread.Abort();
					}
					catch(Exception ex)
					{
						log.ErrorException("Error while Aborting CheckLoop thread", ex);
					}
				}

				checkThread = null;
				// The old token source is cancelled and disposed before a new one is made, and the
				// new thread receives only its own token.
				CancelAndDisposeCTS();
				cancellationTokenSource = new CancellationTokenSource();
				CancellationToken ct = cancellationTokenSource.Token;

				checkThread = new Thread(CheckLoop)
				{
					IsBackground = true,
					Priority = ThreadPriority.BelowNormal
				};
				checkThread.Start(ct);
			}
		}

		public void Stop()
		{
			// The loop sees the cancellation within its 200 ms wait and returns; the thread
			// reference stays until the next Start replaces it.
			CancelAndDisposeCTS();
		}

		#region Subscriptions

		private IDisposable SubscribeToSpellcheckingSession(IObservable<ISpellcheckingSession> session)
		{
			return new CompositeDisposable(SubscribeTo(x => x?.AlertRemoved, OnAlertRemoved),
				SubscribeTo(x => x?.Emotions, OnEmotionsUpdated));

			#region Local functions

			// Switch drops the previous session's stream whenever a new session is set, and a null
			// session or null stream maps to an empty stream.
			IDisposable SubscribeTo<T>(Func<IUnboundMessages, IObservable<T>> selector, Action<T> subscribe)
				=> session.Select(x => selector(x?.UnboundMessages) ?? Observable.Empty<T>()).Switch().Subscribe(subscribe);

			#endregion
		}
		
		/// <summary>
		/// Scan pairs each new session with the previous value, so every change of the property
		/// disposes the session it replaces; disposal failures are only logged.
		/// </summary>
		private IDisposable SubscribeToDisposeSpellcheckingSession(IObservable<ISpellcheckingSession> session) =>
			session.Scan(
				(old, @new) =>
				{
					if(old != null)
					{
						log.Debug("Disposing SpellcheckingSession...");
						Utils.Try(() =>
						{
							old.Dispose();
						}, ex =>
						{
							log.WarnException("SpellcheckingSession was not disposed", ex);
						});
					}
					return @new;
				}).Subscribe();

		#endregion

		#region Events

		private void OnAlertRemoved(Removed alert) => alertRemoved.OnNext(alert);
		private void OnEmotionsUpdated(Emotions emotions) => this.emotions.OnNext(ToneEmotions.Create(emotions));
		private void OnAlertChanges(AlertChanges alertChanges) => this.alertChanges.OnNext(alertChanges);

		private void OnAlertReceived(int revision, Alert alert, (Action PositiveResult, Action NegativeResult) actions) =>
			alertReceived.OnNext((revision, alert, actions));

		private void OnFinishedRevision(Finished finishedRevision, int revision, TimeSpan checkTime,
			int alertsCount, int submitLength) =>
			this.finishedRevision.OnNext((finishedRevision, revision, checkTime, alertsCount, submitLength));

		private void OnFinishedPlagiarismRevision(int revision, int prevSentRevision) =>
			finishedPlagiarism.OnNext((revision, prevSentRevision));

		#endregion

		/// <summary>
		/// After an exception from Check, waits a further second before the next pass, which
		/// retries the same queue head because it was never dequeued.
		/// </summary>
		private void CheckLoop(object data) 
		{
			try
			{
				CancellationToken ct = (CancellationToken)data;
				while(true)
				{
					if(ct.IsCancellationRequested || ct.WaitHandle.WaitOne(200))
					{
						return;
					}

					try
					{
						Check(ct);
					}
					catch(Exception ex)
					{
						log.ErrorException("Error in CheckLoop.", ex);
						if(ct.IsCancellationRequested || ct.WaitHandle.WaitOne(1000))
						{
							return;
						}
					}
				}
			}
			catch(ThreadAbortException x)
			{
				log.ErrorException("CheckLoop did not stop correctly. Aborted.", x);
			}
			catch(Exception ex)
			{
				log.ErrorException("CheckLoop did not stop correctly. Error.", ex);
			}
		}

		/// <summary>
		/// Drains under the removal lock; diffs enqueued concurrently by SubmitIfNeeded or
		/// FinishSubmit are not blocked and may survive the drain.
		/// </summary>
		public void ClearDiffsToSubmit()
		{
			lock(diffsToSubmitLock)
			{
				while(!diffsToSubmit.IsEmpty)
				{
					diffsToSubmit.TryDequeue(out _);
				}
			}
		}

		public bool IsChecking { get; set; }

		/// <summary>
		/// Sets IsChecking immediately; CheckLoop later picks the plagiarism diff up and routes it
		/// to SubmitPlagiarism.
		/// </summary>
		public void ForcedPlagiarismSubmit()
		{
			IsChecking = true;
			diffsToSubmit.Enqueue(units.NewRevisionPlagiarism());
		}

		public void SubmitIfNeeded()
		{
			// Short-circuits left to right: the typing check always runs and updates IsChecking
			// and the stopwatch, but the paste and applied-alert checks are skipped once an
			// earlier check returns true.
			if(CheckForTypingDelayOrLongTyping(units) || CheckForBigPasteOrBreakingCharacters(units) || CheckForAppliedAlert(units))
			{
				changeStopwatch.Stop();
				// Cleared before taking the revision so the same applied alert does not trigger
				// again on the next call; if NewRevision yields nothing, nothing is queued, but
				// the stopwatch is still stopped.
				units.AppliedAlert = false;
				units.NewRevision().Iter(diff =>
				{
					checkingNotPlagiarism = true;
					textChanged.OnNext(diff);
					diffsToSubmit.Enqueue(diff);
				});
			}
		}

		/// <summary>
		/// Example: a change at 0 ms starts the stopwatch, a RecheckNeeded at 900 ms moves
		/// lastChangeTimestamp to 900, and a call at 2450 ms sees 1550 &gt; 1500 and submits.
		/// Steady typing keeps moving the timestamp, but past 10000 ms the cap forces a submit.
		/// </summary>
		private bool CheckForTypingDelayOrLongTyping(IXUnits units)
		{
			var shouldSubmit = false;
			if(changeStopwatch.IsRunning)
			{
				IsChecking = true;
				if(units.RecheckNeeded)
				{
					lastChangeTimestamp = changeStopwatch.ElapsedMilliseconds;
					units.RecheckNeeded = false;
				}
				else if(changeStopwatch.ElapsedMilliseconds - lastChangeTimestamp > changeTimeout)
				{
					log.Debug($"Sending textdiff to CAPI. Reason: changeTimeout '{changeTimeout}' reached.");
					shouldSubmit = true;
				}

				if(changeStopwatch.ElapsedMilliseconds > maxChangeTimeout)
				{
					log.Debug($"Sending textdiff to CAPI. Reason: maxChangeTimeout '{maxChangeTimeout}' reached.");
					shouldSubmit = true;
				}
			}
			else if(units.RecheckNeeded)
			{
				IsChecking = true;
				units.RecheckNeeded = false;
				changeStopwatch.Restart();
				lastChangeTimestamp = 0;
			}
			else
			{
				IsChecking = false;
			}

			return shouldSubmit;
		}

		/// <summary>
		/// Only Insert actions count. Example: one 100-character insert with 3 breaking characters
		/// gives 6 &lt; 100 and submits, while ". " alone gives 2 &lt; 2, false, and waits. More
		/// than 200 inserted characters submits outright.
		/// </summary>
		private bool CheckForBigPasteOrBreakingCharacters(IXUnits units)
		{
			if (units.CurrentTextOperations == null)
			{
				return false;
			}
			
			var insertTextLength = units.CurrentTextOperations.Sum(to => to.Item.Sum(ta => (ta as CapiTextTransformAction.Insert)?.text.Length ?? 0));
			
			if(insertTextLength > 200)
			{
				log.Debug($"Sending textdiff to CAPI. Reason: insertText is too big '{insertTextLength}'");
				return true;
			}

			var breakingCharsCount =
				units.CurrentTextOperations.Sum(to =>
					to.Item.Sum(ta => (ta as CapiTextTransformAction.Insert)?.text.Count(ch => breakingChars.Contains(ch)) ?? 0));
			var shouldSubmit = breakingCharsCount > 0 && breakingCharsCount * 2 < insertTextLength;
			
			if(shouldSubmit)
			{
				log.Debug($"Sending textdiff to CAPI. Reason: breaking chars detected: count={breakingCharsCount}; length={insertTextLength}");
			}
			
			return shouldSubmit;
		}

		private bool CheckForAppliedAlert(IXUnits units)
		{
			var shouldSubmit = units.AppliedAlert;
			if(shouldSubmit)
			{
				log.Debug("Sending textdiff to CAPI. Reason: applied alert.");
			}

			return shouldSubmit;
		}

		/// <summary>
		/// Volatile because FinishSubmit reads it in a task continuation while the public property
		/// may be set from another thread.
		/// </summary>
		private volatile bool plagiarismEnabled;

		public bool PlagiarismEnabled
		{
			get => plagiarismEnabled;
			set => plagiarismEnabled = value;
		}

		/// <summary>
		/// Requesting is on only for the first session started, because InitSpellcheckingSession
		/// clears this flag after each start.
		/// </summary>
		private bool showRequesting = true;

		private CheckingToggles CheckingToggles
		{
			get
			{
				// The contextual speller is always on; the other toggles are read fresh each time
				// a session starts.
				const bool contextualSpeller = true;
				var toneDetector = contextualFeatures.IsToneDetector;
				var clarityChecks = userFeatures.IsVoxEnabled;
				var politenessChecksEnabled = userFeatures.IsPolitenessChecksEnabled;
				var requestingEnabled = showRequesting;
				var autoOpen = IsAutoOpen();
				return new CheckingToggles(contextualSpeller, toneDetector, clarityChecks, userFeatures.IsCapiLatencyMeasurements,
					politenessChecksEnabled, requestingEnabled, autoOpen, userFeatures.IsClarityAIEnabled);
			}
		}

		private bool IsAutoOpen()
		{
			// Auto-open needs the host-specific user setting on and the product-level
			// auto-features switch off for this host.
			var userAutoOpenSettings = userSettings.GetHostSpecific(addInApplication).EnableElveraByDefault;
			var autoFeaturesDisableByProduct = featuresProvider.GetUserFeatures().IsAutoFeaturesDisabled(addInApplication);

			return userAutoOpenSettings && !autoFeaturesDisableByProduct;
		}

		private ISpellcheckingSession InitSpellcheckingSession()
		{
			var newSpellcheckingSession = apiModel.StartSpellcheckingSession(CheckingToggles);

			// Setting the property fires the constructor's subscriptions: the previous session is
			// disposed, and alert and emotion streams switch to the new one.
			SpellcheckingSession.Set(newSpellcheckingSession);
			showRequesting = false;

			return newSpellcheckingSession;
		}

		#region Submit Functions
		private void Check(CancellationToken cancellationToken)
		{
			// Only peeks, so one diff is handled per pass and stays at the head until a submit
			// method dequeues it after a successful send.
			diffsToSubmit.TryPeek()
				.Iter(diff =>
				{
					if (diff.IsPlagiarism)
					{
						SubmitPlagiarism(diff, cancellationToken);
					}
					else
					{
						SubmitTextChange(diff, cancellationToken);
					}
				});
		}

		private void SubmitPlagiarism(XTextDiff diff, CancellationToken cancellationToken)
		{
			var revision = diff.Rev;
			IsChecking = true;

			log.Debug("Plagiarism submitted");

			// Without a session, the plagiarism diff is dropped without a request, and IsChecking
			// is recomputed from pending text work.
			if(SpellcheckingSession.Value == null)
			{
				DequeueIfHead(diff);
				IsChecking = checkingNotPlagiarism || diffsToSubmit.Count > 0;
				return;
			}

			// Wait blocks the check thread until the submit task ends; results arrive later
			// through Finished, whose continuation releases the alert subscriptions and recomputes
			// IsChecking.
			SpellcheckingSession.Value?.SubmitPlagiarism()
				.StartAsTask(cancellationToken)
				.ContinueWith<Task>(
					plagiarismTask =>
					{
						if (plagiarismTask.IsCompleted && !plagiarismTask.IsFaulted && !plagiarismTask.IsCanceled)
						{
							log.Debug("Plagiarism task finished successfully");

							var alertsSubscription = new CompositeDisposable(
								plagiarismTask.Result.Alerts.Subscribe(a =>
									OnAlertReceived(revision, a, (PositiveResult: null, NegativeResult: null))),
								plagiarismTask.Result.AlertChanges.Subscribe(OnAlertChanges));

							plagiarismTask.Result.Finished.ContinueWith(x =>
							{
								if (x.Status == TaskStatus.RanToCompletion)
								{
									log.Debug("Plagiarism result received");
									var finished = x.Result;
									// Reports the revision the server finished together with the
									// text revision that this plagiarism diff carries.
									OnFinishedPlagiarismRevision(finished.Revision, diff.RelatedRevision);
								}

								log.Debug("Plagiarism check finished");
								alertsSubscription.Dispose();
								IsChecking = checkingNotPlagiarism || diffsToSubmit.Count > 0;
							});

							DequeueIfHead(diff);

							return plagiarismTask.Result.SubmitTask;
						}

						log.DebugException("Can't submit plagiarism", plagiarismTask.Exception);

						return Task.FromResult(0);
					}).Unwrap().Wait();
		}

		private void SubmitTextChange(XTextDiff diff, CancellationToken cancellationToken)
		{
			IsChecking = true;
			var revision = diff.Rev;
			checkingNotPlagiarism = true;

			var submitTime = DateTime.Now;
			// Length of the changed span; for example, Start 10 and End 25 give 15, which is later
			// reported to metrics and FinishedRevision.
			var submitLength = diff.End - diff.Start;
			// Revision 0 starts a new session, which replaces and disposes the old one. Later
			// revisions reuse the current session, or start one when a plagiarism check forced
			// before any text took revision 0.
			var activeSession = revision == 0 ? InitSpellcheckingSession() : SpellcheckingSession.Value ?? InitSpellcheckingSession();

			// Started before sending; it records the send on success and the results in
			// FinishSubmit.
			var metric = roundtripMetrics.Start(revision);
			activeSession.SubmitOT(diff.TextOperations)
				.StartAsTask(cancellationToken)
				.ContinueWith<Task>(t =>
				{
					if(!t.IsCompleted || t.IsFaulted || t.IsCanceled)
					{
						log.DebugException("Can't send submitOT", t.Exception);
						return Task.FromResult(0);
					}

					var submitResult = t.Result;

					metric.SubmittedToCAPI(submitResult.SubmitCount, submitLength);
					// Clears the previous score while this revision is checked; FinishSubmit sets
					// the new one.
					CheckingScore.Set(Option<int>.None);

					var submitSubscriptions = SubscribeToSubmitResult(revision, metric, submitResult);

					submitResult.Finished.ContinueWith(x => FinishSubmit(x, submitResult, metric, submitSubscriptions, revision, submitTime, submitLength));
					// Runs only after a successful send, and removes the diff only if it is still
					// the head, since ClearDiffsToSubmit may have emptied the queue meanwhile.
					DequeueIfHead(diff);
					return submitResult.SubmitTask;
				})
				.Unwrap()
				.Wait();
		}

		private void DequeueIfHead(XTextDiff diff)
		{
			lock(diffsToSubmitLock)
			{
				// Equals compares against the submitted diff, so a different diff that became head
				// after a clear stays queued.
				if(diffsToSubmit.TryPeek(out var head) && Equals(head, diff))
				{
					diffsToSubmit.TryDequeue(out _);
				}
			}
		}

		private IDisposable SubscribeToSubmitResult(int revision, IRoundtripMetricsMeasurable metric, SubmitResult submitResult) =>
			new CompositeDisposable(
				submitResult.Alerts.Subscribe(alert => { OnAlertReceived(revision, alert, (PositiveResult: null, NegativeResult: null)); }),
				submitResult.AlertChanges.Subscribe(OnAlertChanges)
			);

		private void FinishSubmit(Task<Finished> x, SubmitResult submitResult, IRoundtripMetricsMeasurable metric, IDisposable submitSubscriptions, 
			int revision, DateTime submitTime, int submitLength)
		{
			// Runs as the continuation of Finished; IsChecking stays true only if more diffs are
			// waiting, and the text-in-flight flag is cleared for plagiarism completions.
			IsChecking = diffsToSubmit.Count > 0;
			checkingNotPlagiarism = false;
			if(x.Status == TaskStatus.RanToCompletion)
			{
				var finished = x.Result;
				// The score, when present, is cast to int; CheckingScore is set only when Finished
				// ran to completion.
				CheckingScore.Set(FSharp.fs(finished.Score).Map(score => (int) score));
				OutcomeScores.Set(FSharp.fs(finished.OutcomeScores));
			}

			var checkTime = DateTime.Now - submitTime;
			// Both the total and the free alert counts go to the metric, while the total alone
			// goes to FinishedRevision.
			var alerts = submitResult.Alerts.ToEnumerable();
			var alertsCount = alerts.Count();
			var freeAlertsCount = alerts.Where(a => a.free).Count();

			metric.FinishedReceivedFromCAPI(alertsCount, freeAlertsCount);
			if(x.Status == TaskStatus.RanToCompletion)
			{
				OnFinishedRevision(x.Result, revision, checkTime, alertsCount, submitLength);
			}
			submitSubscriptions.Dispose();

			// When plagiarism checking is on, each finished text revision queues a plagiarism diff
			// built with that revision number, whether or not Finished succeeded.
			if(plagiarismEnabled)
			{
				diffsToSubmit.Enqueue(units.NewRevisionPlagiarism(revision));
			}
		}
		#endregion

		#region Disposable

		/// <summary>
		/// CallerMemberName puts the caller's name in the log message; the source is disposed even
		/// when Cancel throws, and a source already cancelled by Stop is not cancelled again.
		/// </summary>
		private void CancelAndDisposeCTS([CallerMemberName] string methodName = "UnknownMethod")
		{
			try
			{
				if(!cancellationTokenSource.IsCancellationRequested)
				{
					cancellationTokenSource.Cancel();
				}
			}
			catch(Exception ex)
			{
				log.ErrorException("Error cancelling cts in " + methodName, ex);
			}

			cancellationTokenSource.Dispose();
		}
		#endregion

		#region IDisposable Support
		private bool disposed = false; // To detect redundant calls

		public void Dispose()
		{
			if(disposed)
			{
				return;
			}

			disposed = true;
			subscriptions.Dispose();
			CancelAndDisposeCTS();
			// Set to null while spellcheckingSessionDisposable is still subscribed, so its Scan
			// sees the change and disposes the last session.
			SpellcheckingSession.Set(null);
			spellcheckingSessionDisposable.Dispose();
		}
		#endregion
	}
}
