/*
 * Connects one Word document to a remote checking session and keeps its alerts, underlines and
 * checking state in step with that session. The constructor subscribes to the checker's streams.
 * Received alerts are filtered in OnAlertReceived, and every checker event passes through the
 * alert processor. MainThreadWork then drains that work in small budgeted slices from a
 * cooperative scheduler bound to the dispatcher's thread: unit sync first, then alert placement,
 * then a check of whether the revision is finished. User actions such as ignore, mute, replace,
 * add to dictionary and focus run on the Word thread, most of them only once unit sync has caught
 * up, and return results that carry undo callbacks. The modelState property gates which work runs;
 * StartCheck, StopCheck, StopSubmitting and Dispose move it between states.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.MultiRangeAlerts;
using Elvera.AddIn.Interfaces.Office;
using Elvera.AddIn.Interfaces.OperationContext;
using Elvera.AddIn.Interfaces.ToneDetector;
using Elvera.AddIn.Model.AlertVisibility;
using Elvera.AddIn.Model.Factory;
using Elvera.AddIn.Model.Units;
using Elvera.AddIn.Utils;
using Elvera.Api.Data;
using Elvera.Api.Interfaces;
using Elvera.Batteries;
using Elvera.Logging;
using Elvera.Multitasking;
using LanguageExt;
using NetOffice.WordApi;
using static Elvera.Logging.Logging;
using static LanguageExt.Prelude;
using static System.Reactive.Unit;
using Unit = System.Reactive.Unit;
using XWa = NetOffice.WordApi;

namespace Elvera.AddIn.Model
{
    public partial class DocChecker : IDocumentProcessor, IDocumentState
    {
        /// <summary>
        /// The alert collection built by the factory from the user-type settings; it is also
        /// exposed as Alerts and is the source the visibility manager is built from.
        /// </summary>
        private readonly IDocCheckerAlerts alerts;
        private readonly IOfficeWindows officeWindows;
        private readonly IXUnits units;
        private readonly IXUnitsSync unitsSync;
        /// <summary>
        /// Built with the dispatcher's thread and the shared timer's tick, and given MainThreadWork
        /// as its single main-thread job; RunInWordThread and ScheduleMainThreadWork also post
        /// through it.
        /// </summary>
        private readonly CooperativeCOMScheduler cooperativeScheduler;
        private readonly IXUnderlinesMarker marker;
        private readonly IXChecker checker;
        private readonly IToneDetector toneDetector;
        private readonly IDocumentSpecificTrackingClient tracking;
        /// <summary>
        /// Every subscription made in the constructor, released first in Dispose so that no handler
        /// runs while the other collaborators are being torn down.
        /// </summary>
        private readonly IDisposable subscriptions;
        private readonly IUserTypeSpecificCheckingSettings userTypeSpecificCheckingSettings;
        private readonly Dispatcher dispatcher;

        /// <summary>
        /// Local record of muted categories: it is loaded from the session's start result, changed
        /// by mute and unmute, and acknowledged when the server confirms a submission.
        /// </summary>
        private readonly MutedCategories mutedCategories = new MutedCategories();

        /// <summary>
        /// Ten indexes; they cap TickProcessAlertsToAddSafeYield at ten rounds in each pass of
        /// MainThreadWork.
        /// </summary>
        private readonly int[] Range10 = Enumerable.Range(0, 10).ToArray();
        private readonly IDocCheckerAlertProcessor alertProcessor;
        private readonly IWordOperationContext wordOperationContext;
        private readonly AlertVisibilityManager alertVisibilityManager;

        private readonly IObservableProperty<IToneEmotions> emotions;
        /// <summary>
        /// Not readonly because OnCheckingSettingsChanged replaces it, after first comparing it
        /// with the new settings to detect plagiarism being switched on.
        /// </summary>
        private ICheckingSettings checkingSettings;

        /// <summary>
        /// Holds a value only while RunWithDisabledEvent runs its function. While it equals
        /// SelectionChanged, CheckIfSelectionChanged still records the selection but does not
        /// change the focused alert.
        /// </summary>
        private DisabledEvent? disabledEvent = null;

        public IAlerts Alerts => alerts;

        public IObservable<(string category, CategoryMutingOperation operation)> MutedCategoryChanges 
            => mutedCategories.AsObservable();

        public IObservable<IEnumerable<IMultirangeAlert>> MultirangeAlertTopChanged
            => alertVisibilityManager.MultirangeAlertTopChanged;

        /// <summary>
        /// Alerts erased by removal messages are gathered here under a lock on the list itself.
        /// </summary>
        private readonly List<XAlert> deletedAlerts = new List<XAlert>();

        public ObservableCollection<IMultirangeAlert> VisibleAlerts => alertVisibilityManager.VisibleAlerts;

        public bool IsMutedCategoriesInitialized => mutedCategories.IsInitialized;

        /// <summary>
        /// Lock object for the check-and-set in Dispose, so only the first caller goes on to tear
        /// things down.
        /// </summary>
        private object disposingSync = new object();

        private Document doc;
        /// <summary>
        /// Cached Selection of the active window. TickCheckSelectionChange replaces it when reading
        /// its Range throws.
        /// </summary>
        private Selection wordSelection;

        /// <summary>
        /// Start and end of the last selection seen. CheckIfSelectionChanged acts only when the new
        /// pair differs, and Replace overwrites it with Word's current selection after editing.
        /// </summary>
        private (int Start, int End) currentSelection;

        public IObservableProperty<IToneEmotions> Emotions => emotions;

        /// <summary>
        /// The model starts in NotAnalyzed, which IsActive treats as inactive, until StartCheck
        /// moves it to Checking.
        /// </summary>
        private readonly ObservableProperty<SpellcheckingModelState> modelState
            = new ObservableProperty<SpellcheckingModelState>(SpellcheckingModelState.NotAnalyzed, true);

        /// <summary>
        /// Null means the plagiarism percentage is not known yet, 0 means the finished plagiarism
        /// revision has no plagiarism alerts, and any other value is the highest percentage among
        /// placed alerts, capped at 100.
        /// </summary>
        private readonly ObservableProperty<int?> plagiarismPercentSubject
            = new ObservableProperty<int?>(null, true);

        /// <summary>
        /// The session currently held by the checker. It is null when either the checker or its
        /// session value is null, which is why every call through it uses the null-conditional
        /// operator.
        /// </summary>
        private ISpellcheckingSession ApiModel => checker?.SpellcheckingSession.Value;

        /// <summary>
        /// The budget handed to every BudgetingHelper call that syncs units, processes orphan
        /// mistakes or adds alerts.
        /// </summary>
        private const int ProcessAlertsToAddSafeBudget = 50;

        /// <summary>
        /// Volatile because ShutDownInternal and OnCheckingSettingsChanged read it without taking
        /// disposingSync.
        /// </summary>
        private volatile bool disposing = false;
        /// <summary>
        /// Set by StopSubmitting and cleared by ResumeSubmitting. While it is set, neither
        /// TickTestCheckFinished nor a plagiarism switch moves the state to Checking.
        /// </summary>
        private bool notSubmitting;
        private readonly IObservable<ISpellcheckingSession> spellcheckingSession;
        /// <summary>
        /// Assigned while the constructor builds the checker subscriptions; DocumentLength falls
        /// back to a None property while it is still null.
        /// </summary>
        private IObservableProperty<Option<int>> documentLengthProp;
        private IObservableProperty<Option<int>> textLengthProp;
        private readonly IOfficeWindow officeWindow;

        /// <summary>
        /// Arguments are checked, then collaborators are built in dependency order: alerts before
        /// the visibility manager that wraps them, the checker before the tone detector built from
        /// it, and the scheduler before the units sync that receives it. Subscriptions come last,
        /// so every handler finds the fields it uses already set.
        /// </summary>
        public DocChecker(
            IDocumentProvider documentProvider,
            IApiModel apiModel,
            IUserTypeSpecificCheckingSettings userTypeSpecificCheckingSettings,
            IDocumentSpecificTrackingClient tracking,
            Dispatcher applicationCurrentDispatcher,
            IObservable<ISidebarDimensions> sidebarDimensions,
            ICheckingSettings checkingSettings,
            SharedTimerWrapper sharedTimerWrapper,
            IWordOperationContext wordOperationContext,
            IDocCheckerAlertProcessor alertProcessor,
            IOfficeWindows officeWindows,
            IXUnderlinesMarker underlinesMarker,
            IXAlertsFactory xAlertsFactory,
            IXCheckerFactory checkerFactory,
            IToneDetectorFactory toneDetectorFactory,
            IXUnits xUnits,
            IUnitsSyncFactory unitsSyncFactory,
            IAlertVisibilityManagerFactory alertVisibilityManagerFactory)
        {
            // The factories are only checked for null, because they are used within this
            // constructor; the dependencies that are kept are checked and stored below.
            xAlertsFactory.ArgumentNotNull(nameof(xAlertsFactory));
            documentProvider.ArgumentNotNull(nameof(documentProvider));
            unitsSyncFactory.ArgumentNotNull(nameof(unitsSyncFactory));
            checkerFactory.ArgumentNotNull(nameof(checkerFactory));
            toneDetectorFactory.ArgumentNotNull(nameof(toneDetectorFactory));
            alertVisibilityManagerFactory.ArgumentNotNull(nameof(alertVisibilityManagerFactory));

            this.tracking = tracking.CheckIfNull(nameof(tracking));
            this.officeWindows = officeWindows.CheckIfNull(nameof(officeWindows));
            this.alertProcessor = alertProcessor.CheckIfNull(nameof(alertProcessor));
            this.units = xUnits.CheckIfNull(nameof(xUnits));
            this.checkingSettings = checkingSettings.CheckIfNull(nameof(checkingSettings));
            this.wordOperationContext = wordOperationContext.CheckIfNull(nameof(wordOperationContext));
            this.marker = underlinesMarker.CheckIfNull(nameof(underlinesMarker));
            this.userTypeSpecificCheckingSettings = userTypeSpecificCheckingSettings;

            dispatcher = applicationCurrentDispatcher.CheckIfNull(nameof(applicationCurrentDispatcher));
            // The window is captured once; EnableProcessing later asks it for the censored text
            // search type passed to StartCheck.
            officeWindow = this.officeWindows.GetCurrentWindow();

            alerts = xAlertsFactory.Create(userTypeSpecificCheckingSettings);
            alertVisibilityManager = alertVisibilityManagerFactory.Create(alerts);
            doc = documentProvider.GetCurrentDocument();
            checker = checkerFactory.CreateChecker(apiModel);
            // The initial plagiarism flag comes from the settings given here;
            // OnCheckingSettingsChanged updates it later from personalized settings.
            checker.PlagiarismEnabled = this.checkingSettings.IsPlagiarismEnabled();
            toneDetector = toneDetectorFactory.Create(checker);

            spellcheckingSession = checker.SpellcheckingSession;

            // MainThreadWork is the scheduler's only main-thread job. It is an enumerator, and
            // each value it yields marks a boundary between slices of its work.
            cooperativeScheduler = new CooperativeCOMScheduler(
                applicationCurrentDispatcher.Thread,
                sharedTimerWrapper.TimerTick,
                new[] { Tuple(ScheduleMode.MainThread, (Func<IEnumerable<Unit>>) MainThreadWork) });

            unitsSync = unitsSyncFactory.CreateUnitsSync(alerts, cooperativeScheduler);
            emotions = toneDetector.Emotions.AsProperty();

            // Disposing this composite releases the emotions property together with the sidebar,
            // session, checker and alert subscriptions.
            subscriptions = new CompositeDisposable(
                emotions,
                SubscribeToSidebarDimensions(sidebarDimensions),
                SubscribeToSpellcheckingSession(spellcheckingSession),
                SubscribeToChecker(checker),
                SubscribeToAlerts(alerts, underlinesMarker));
        }

        /// <summary>
        /// Null dimension sources are skipped. Switch keeps only the latest window's stream, and
        /// each change passes the text area's top and bottom to the visibility manager.
        /// </summary>
        private IDisposable SubscribeToSidebarDimensions(IObservable<ISidebarDimensions> sidebarDimensions)
            => sidebarDimensions.Where(x => x != null)
                                // Switch to sidebardimensions of the new window
                                .Select(x => x.SidebarDimensions)
                                .Switch()
                                .Subscribe(x => alertVisibilityManager.OnTextAreaBoundsChanged(x.Top, x.Bottom));

        /// <summary>
        /// Follows the status stream of whichever session is current; a null session maps to an
        /// empty stream, and Switch drops statuses of a replaced session. Only active statuses
        /// pass, and consecutive equal ones are dropped.
        /// </summary>
        private IDisposable SubscribeToSpellcheckingSession(IObservable<ISpellcheckingSession> session)
            => session.Select(x => x?.CapiSession.SessionStatus ?? Observable.Empty<SessionStatus<CapiStartResult>>())
                      .Switch()
                      .Where(x=>x.IsActive)
                      .DistinctUntilChanged()
                      .Subscribe(x =>
                      {
                          // On a successful start, the server's muted categories seed the local
                          // record.
                          if (x.Session is CapiStartResult.Started started)
                          {
                              // LoadInitialData splits the result into categories still to be
                              // muted and categories still to be unmuted; each non-empty array is
                              // resubmitted to the server on the Word thread.
                              var (mutedCategoriesArray, unmutedCategoriesArray) = mutedCategories.LoadInitialData(started.Item.MutedCategories.Select(category => (category.MuteCategory, category.Description)));

                              ResubmitMutedCategoriesIfNeeded(MuteType.Mute, mutedCategoriesArray);
                              ResubmitMutedCategoriesIfNeeded(MuteType.Unmute, unmutedCategoriesArray);
                          }

                          // After a disconnect, an active model resumes submitting with a clean
                          // revision history and a requested recheck; an inactive one stops
                          // submitting.
                          if (x.Session.IsDisconnected)
                          {
                              if (IsActive)
                                  ResumeSubmitting();
                              else
                                  StopSubmitting();
                          }
                          else if (x.Session.IsStartError)
                          {
                              StopSubmitting();
                          }
                      });

        /// <summary>
        /// Received alerts go through OnAlertReceived's filtering first, while changes, removals,
        /// emotions and finished revisions go straight to the alert processor.
        /// ProcessSpellcheckingMessage later handles all of them on the main thread.
        /// </summary>
        private IDisposable SubscribeToChecker(IXChecker checker)
            => new CompositeDisposable(
                InitializeDocumentLengthProperty(checker),
                InitializeTextLengthProperty(checker),
                checker.AlertReceived.Subscribe(options => OnAlertReceived(options.Revision, options.Alert, options.Actions)),
                checker.AlertChanges.Subscribe(alertProcessor.AlertChanged),
                checker.AlertRemoved.Subscribe(alertProcessor.AlertRemoved),
                checker.Emotions.Subscribe(alertProcessor.EmotionsUpdated),
                checker.FinishedRevision.Subscribe(
                    options => OnFinishedRevision(options.FinishedRevision, options.Revision, options.CheckTime, options.AlertsCount,
                        options.SubmitLength)),
                checker.FinishedPlagiarismRevision.Subscribe(
                    options => OnFinishedPlagiarismRevision(options.Revision, options.PrevSentRevision))
            );

        /// <summary>
        /// Underlines are reset from the visible alerts whenever alert positions or the visible
        /// collection change. Focusing an alert marks it viewed and highlights it, and clearing the
        /// focus removes the highlight.
        /// </summary>
        private IDisposable SubscribeToAlerts(IDocCheckerAlerts alerts, IXUnderlinesMarker underlinesMarker)
            => new CompositeDisposable(
                alertVisibilityManager.AlertPositionChanged
                           .Subscribe(_ => underlinesMarker.SetMultirangeAlerts(alertVisibilityManager.VisibleAlerts)),
                alertVisibilityManager.VisibleAlerts.AsObservable()
                           .Subscribe(_ => underlinesMarker.SetMultirangeAlerts(alertVisibilityManager.VisibleAlerts)),
                alerts.FocusedAlert
                           .Subscribe(aSel =>
                           {
                               // SetAlertViewed accepts a null selection and does nothing in that
                               // case.
                               SetAlertViewed(aSel);
                               if (aSel == null)
                                   underlinesMarker.RemoveHighlight();
                               else
                                   underlinesMarker.HighlightAlert(aSel);
                           })
                );

        /// <summary>
        /// On each text change the value is recomputed on the dispatcher as the trimmed length of
        /// the whole document text. For example, " ab\r" trims to "ab" and gives Some(2). The value
        /// is None when doc is null or reading the text throws.
        /// </summary>
        private IDisposable InitializeDocumentLengthProperty(IXChecker checker)
        {
            var receiver = documentLengthProp = checker.TextChanged.ObserveOn(dispatcher).Select(_ => Batteries.Utils.Try(() =>
            {
                return doc == null ? None : Some(doc.Range().Text.Trim().Length);
            }, () => None)).AsProperty();

            return receiver;
        }

        /// <summary>
        /// On each text change, the length of the checked text as reported by the units; the value
        /// is None when that call throws.
        /// </summary>
        private IDisposable InitializeTextLengthProperty(IXChecker checker)
        {
            var receiver = textLengthProp = checker.TextChanged.ObserveOn(dispatcher).Select(_ => Batteries.Utils.Try(() =>
            {
                return Some(units.GetCheckedTextLength());
            }, () => None)).AsProperty();

            return receiver;
        }

        /// <summary>
        /// Runs the main-thread steps in a fixed order: visible alert updates, the selection check,
        /// unit sync with alert placement, then the finished-revision test. Default is yielded
        /// between the steps.
        /// </summary>
        private IEnumerable<Unit> MainThreadWork()
        {
            yield return Default;
            foreach (var unit in TickUpdateVisibleAlertsYield())
            {
                yield return unit;
            }

            // Selection checking is a single step with no yields inside it.
            TickCheckSelectionChange();

            yield return Default;
            foreach (var unit in TickProcessAlertsToAddSafeYield())
            {
                yield return unit;
            }

            yield return Default;

            // The state is captured before the test, and the run condition holds only while the
            // state is still the captured one, so repetition ends once TickTestCheckFinished
            // changes it.
            var state = State.Value;
            BudgetingHelper.RunUntilOrSingle(TickTestCheckFinished, 1, () => state == State.Value);

            yield return Default;
        }

        private IEnumerable<Unit> TickProcessAlertsToAddSafeYield()
        {
            // Each round runs ProcessAlertsToAddSafe under the budget while any work is pending:
            // alerts waiting to be added, unfinished unit sync, or orphan mistakes.
            foreach (var _ in Range10)
            {
                using (DebugThreadUsageTracker.Measure())
                {
                    BudgetingHelper.RunUntilOrSingleYield(ProcessAlertsToAddSafe, ProcessAlertsToAddSafeBudget,
                        () => alertProcessor.HasAlertsToAdd ||
                              !unitsSync.ProcessingFinished ||
                              unitsSync.OrphanMistakes.Count > 0);

                    // Leaves the loop early, without the round's yield, once all three kinds of
                    // pending work are clear.
                    if (!alertProcessor.HasAlertsToAdd && unitsSync.ProcessingFinished && unitsSync.OrphanMistakes.Count == 0) break;
                }

                yield return Default;
            }
        }

        private IEnumerable<Unit> ProcessAlertsToAddSafe()
        {
            // Units are synced before any alert is placed, so alerts are matched against the
            // current units.
            ProcessUnitSync();

            yield return Default;

            // Queued alerts are added only once unit sync has finished and no orphan mistakes
            // remain; otherwise this pass only advances the sync.
            if (unitsSync.ProcessingFinished && unitsSync.OrphanMistakes.Count == 0)
            {
                // Each call of TickProcessAlertsToAdd takes one message, and the condition keeps
                // going while the processor still has messages.
                BudgetingHelper.RunUntilOrSingle(TickProcessAlertsToAdd, ProcessAlertsToAddSafeBudget, () => alertProcessor.HasAlertsToAdd);
                yield return Default;
            }
        }

        private void ProcessUnitSync()
        {
            // The sync tasks run under a lock on units, so they are serialised with any other code
            // that locks the same object.
            lock (units)
            {
                BudgetingHelper.RunUntilOrSingle(unitsSync.DoNextUnitSyncTask, ProcessAlertsToAddSafeBudget, () => !unitsSync.ProcessingFinished);
            }

            // Orphan mistakes are processed only after the unit sync tasks have finished.
            if (unitsSync.ProcessingFinished)
            {
                BudgetingHelper.RunUntilOrSingle(unitsSync.TickProcessOrphanMistakesImproved, ProcessAlertsToAddSafeBudget, () => unitsSync.OrphanMistakes.Count > 0);
            }
        }

        /// <summary>
        /// Decides whether a received alert is queued for placement. Each path that does not hand
        /// the alert to the processor ends by invoking OnNotProcessedAction.
        /// </summary>
        private void OnAlertReceived(int revision, Api.Data.Alert alert, (Action DeleteRangesAction, Action OnNotProcessedAction) actions)
        {
            try
            {
                // Alerts are accepted only in Checking, Cleaned or Checked states.
                if (!IsChecking)
                {
                    actions.OnNotProcessedAction?.Invoke();
                    return; // return if checker was stoppend
                }

                // CreateFromAlert yields null when the alert can't be mapped, and such alerts are
                // reported as not processed.
                var xalert = XAlert.CreateFromAlert(alert, revision, userTypeSpecificCheckingSettings);
                if (xalert == null)
                {
                    Log.Debug($"Couldn't map alert #{alert.id} to spellchecking app");
                    actions.OnNotProcessedAction?.Invoke();
                    return;
                }

                // Stays null for non-plagiarism alerts. Comparing null with a number in AlertFound
                // is false, so these alerts leave the document percentage unchanged.
                int? plagiarismPercentage = null;
                // Plagiarism alerts without details are dropped before any percentage is read.
                if (alert.category == "Plagiarism")
                {
                    if (string.IsNullOrEmpty(alert.details))
                    {
                        Log.Debug($"#{alert.id} has empty or null `details` -- ignoring.");
                        actions.OnNotProcessedAction?.Invoke();
                        return;
                    }

                    // Values above 100 are clamped, so 130 becomes 100.
                    plagiarismPercentage = alert.extra_properties.percent;
                    // percent may exceed 100
                    if (plagiarismPercentage > 100) plagiarismPercentage = 100;
                }

                // The unit sync state is passed in as a callback; the alert is queued only if a
                // unit in the current revision accepted it.
                var alertSynced = units.SyncReceivedAlertThreadSafe(xalert, () => unitsSync.ProcessingFinished);
                if (alertSynced)
                {
                    alertProcessor.AlertFound(new AlertFoundInfo(xalert, plagiarismPercentage, actions.DeleteRangesAction));
                    return;
                }
                else
                {
                    Log.Debug($"DROPPING ALERT #{alert.id}: unable to find a unit for it in current revision.");
                }
            }
            catch (Exception ex)
            {
                Log.ErrorException("Failed in OnAlertReceived", ex);
            }
            // Reached both when no unit was found and after an exception.
            actions.OnNotProcessedAction?.Invoke();
        }

        /// <summary>
        /// All stops at the first range that can't be placed, so later ranges are not attempted.
        /// Callers therefore dispose every range's tag on failure, not only the ones made here.
        /// </summary>
        private bool AllRangesInitialized(IMultirangeAlert ma)
        {
            return ma.GetAllAlertRanges().All(alertRange => AlertRangeFound(ma, alertRange));
        }

        private void DisposeAllAlertRanges(IMultirangeAlert ma)
        {
            // The ranges are copied to a list before iteration; a range without a tag is skipped.
            ma.GetAllAlertRanges().ToList().ForEach(ar => XAlertTag.GetTag(ar)?.Dispose());
        }

        /// <summary>
        /// Ensures one alert range has a live tag linking it to a Word range. A range that already
        /// has an undisposed tag counts as found; otherwise the Word range is built from the
        /// range's unit and a tag is created.
        /// </summary>
        private bool AlertRangeFound(IMultirangeAlert alert, IAlertRange alertRange)
        {
            var tag = XAlertTag.GetTag(alertRange);
            if (tag != null && !tag.IsDisposed)
            {
                return true;
            }

            // The parent alert's id is used only in the log messages below.
            var parentAlert = alert.ParentAlert;
            // A range without a unit is dropped before any Word range is built.
            var unit = (XWordUnit)XAlert.GetAlertRangeUnit(alert);
            if (unit == null)
            {
                Log.Warn("UNIT FOR ALERT RANGE OF ALERT #" + parentAlert.AlertId + " is NULL -- dropping");
                return false;
            }

            XWa.Range range;
            try
            {
                // Plagiarism ranges can run past the end of their unit, so they use
                // GetPlagiarismAlertRange; other ranges stay inside one unit.
                if (parentAlert.IsPlagiarism)
                {
                    range = GetPlagiarismAlertRange(alert, alertRange);

                    if (range == null)
                        Log.Warn(
                            "GetPlagiarismAlertRangeImproved returned null for alert #" + parentAlert.AlertId + ".");
                }
                else
                {
                    // Start and Length are offsets within the unit's range, and formatting is
                    // ignored when the Word range is located.
                    range = unit.Range.GetRangeIgnoreFormattingImproved(alertRange.Start, alertRange.Length);
                    if (range == null)
                    {
                        Log.Warn(
                            "GetRangeIgnoreFormattingImproved returned null for alert range of alert #" + parentAlert.AlertId);
                    }

                    // A Word range whose text differs from the alert's text throws, so the catch
                    // below turns it into a null range and the alert range is dropped.
                    if (range != null && !range.Text.EqualsToAlertText(alertRange.Text))
                    {
                        throw new Exception("Alert range text differs from alert text for alert range of alert #" + parentAlert.AlertId);
                    }
                }
            }
            catch (Exception e)
            {
                Log.ErrorException("Range creation error.", e);
                range = null;
            }

            // A tag is created only for a Word range found without error.
            if (range != null)
            {
                XAlertTag.CreateTagForAlertRange(alert, alertRange, range);
            }
            else
            {
                Log.Warn("RANGE FOR ALERT RANGE OF ALERT #" + parentAlert.AlertId + " is NULL -- dropping");
                return false;
            }

            // Success is judged by whether the tag now exists, not by the creation call.
            return XAlertTag.GetTag(alertRange) != null;
        }

        /// <summary>
        /// Builds the Word range for a plagiarism alert range. It returns null for a negative
        /// global start, a zero or negative length, or a missing unit. A range that fits in its
        /// unit is taken from that unit's text. Otherwise it starts at the local start and ends
        /// where the unit found for GlobalStart + Length says: with unit text of length 20, Start
        /// 15 and Length 10, 25 &gt; 20, so the end comes from the unit that holds global position
        /// GlobalStart + 10.
        /// </summary>
        private XWa.Range GetPlagiarismAlertRange(IMultirangeAlert alert, IAlertRange m)
        {
            XWa.Range range = null;

            if (m.GlobalStart >= 0 && m.Length > 0)
            {
                var alertLocalStart = m.Start;
                var unit = XAlert.GetAlertRangeUnit(alert);
                if (unit == null)
                    return null;

                var unitRange = ((XWordUnit)unit).Range;

                // The whole range must fit within the unit's text to be taken from this unit
                // alone.
                if (alertLocalStart + m.Length <= unitRange.Text.Length)
                {
                    range = unitRange.GetRangeIgnoreFormattingImproved(alertLocalStart, m.Length);
                }
                else
                {
                    // A collapsed range at the local start, whose end is extended below.
                    range = unitRange.GetRangeIgnoreFormattingImproved(alertLocalStart, 0);
                    // The end position is looked up in the plagiarism diff's unit list, which also
                    // returns the offset within that unit through startEntity.
                    var nextUnit = units.PlagiarismTextDiff.UnitList.GetUnitForPosition(m.GlobalStart + m.Length, out var startEntity);
                    if (nextUnit == null)
                        return null;

                    var endRange = ((XWordUnit)nextUnit).Range.GetRangeIgnoreFormattingImproved(startEntity, 0);

                    // Keeps the start and moves the end to the start of the collapsed end range,
                    // so the range covers text across the unit boundary.
                    range.SetRange(range.Start, endRange.Start);
                }
            }

            return range;
        }

        private Window GetActiveWindow()
        {
            return officeWindows.GetNativeActiveWindow();
        }

        /// <summary>
        /// Merges a newly received alert into a similar existing one. The result of
        /// alerts.UpdateAlert is handled by three functions: one for the multirange alerts the
        /// merge removed, one for those it added, and one for those it changed.
        /// </summary>
        private void UpdateAlert(IAlert existingAlert, IAlert alert)
        {
            // Read before the merge, so the logs name the id as it was before merging.
            string oldExistingAlertId = existingAlert.AlertId;
            alerts.UpdateAlert(existingAlert, alert)
                  .Map(oldMultiranges =>
                  {
                      oldMultiranges.ToList().ForEach(
                          ma =>
                          {
                              // Removed multirange alerts leave both the units and the alert
                              // collection before their tags are disposed.
                              units.DeleteMultirangeAlert(ma);
                              alerts.DeleteMultirangeAlert(ma);

                              ma.GetAllAlertRanges().ToList().ForEach(ar => XAlertTag.GetTag(ar)?.Dispose());

                              Log.Debug($"Stale MultirangeAlert #{oldExistingAlertId}:{ma.LocalId} is cleanup up during merging with new alert #{alert.AlertId}.");
                          });
                      return Default;
                  }, newMultiranges =>
                  {
                      newMultiranges.ToList().ForEach(
                          ma =>
                          {
                              // An added multirange alert is registered only if every one of its
                              // ranges can be placed; otherwise the tags made so far are disposed.
                              if (AllRangesInitialized(ma))
                              {
                                  units.AddMultirangeAlert(ma);
                                  alerts.AddMultirangeAlert(ma);
                                  Log.Debug($"MultirangeAlert #{oldExistingAlertId}:{ma.LocalId} is merged with new alert #{alert.AlertId}.");
                              }
                              else
                              {
                                  DisposeAllAlertRanges(ma);
                                  Log.Debug("Not all MultirangeAlerts ranges were initialized when merging #" + oldExistingAlertId + " with new alert #" + alert.AlertId + ". -- dropping MultirangeAlerts");
                              }
                          });
                      return Default;
                  }, updatedMultiranges =>
                  {
                      updatedMultiranges.ToList().ForEach(
                          ma =>
                          {
                              // A changed multirange alert whose ranges can't all be placed has
                              // its tags disposed.
                              if (!AllRangesInitialized(ma))
                              {
                                  DisposeAllAlertRanges(ma);
                                  Log.Debug("Not all MultirangeAlerts ranges were updated when merging #" + oldExistingAlertId + " with new alert #" + alert.AlertId + ". -- dropping MultirangeAlerts");
                              }
                          });
                      return Default;
                  });
        }

        /// <summary>
        /// Revision 0 is tracked as the initial check and later revisions as rechecks; the finished
        /// revision is then passed to the alert processor.
        /// </summary>
        private void OnFinishedRevision(Api.Data.Finished finishedRevision, int revision, TimeSpan checkTime, int alertsCount, int submitLength)
        {
            if (revision == 0)
                tracking.TrackGrammarCheckedInitial(submitLength, checkTime.TotalSeconds, alertsCount);
            else
                tracking.TrackGrammarChecked(revision, submitLength, checkTime.TotalSeconds, alertsCount);

            alertProcessor.Finished(new FinishedInfo(finishedRevision, revision));
        }

        private void OnFinishedPlagiarismRevision(int revision, int relatedRevision)
        {
            alertProcessor.PlagiarismFinished(new PlagiarismFinishedInfo(revision, relatedRevision));
        }

        /// <summary>
        /// Decides on each main-thread pass whether checking is still under way. It acts only while
        /// checking, once the scheduler has no unfinished tasks and unit sync has finished. If the
        /// checker is still checking, a recheck is needed, or the units' check is not finished, the
        /// state becomes Checking unless submitting is stopped; otherwise it becomes Checked. In
        /// both cases the checker may then submit.
        /// </summary>
        private void TickTestCheckFinished()
        {
            using (DebugThreadUsageTracker.Measure())
            {
                if (!IsChecking)
                    return;

                if (!cooperativeScheduler.ContainsUnfinishedTasks && unitsSync.ProcessingFinished)
                {
                    if (checker.IsChecking || units.RecheckNeeded || !units.CheckFinished)
                    {
                        // With plagiarism on, a zero percentage is reset to null so it reads as
                        // not known while checking continues.
                        if (checkingSettings.IsPlagiarismEnabled() && PlagiarismPercent.Value == 0)
                            plagiarismPercentSubject.Set(null);
                        if (!notSubmitting) 
                            SetState(SpellcheckingModelState.Checking);
                    }
                    else
                        SetState(SpellcheckingModelState.Checked);
                    // Reached in both branches, so a needed submission is triggered whether the
                    // state is Checking or Checked.
                    checker.SubmitIfNeeded();
                }
            }
        }

        /// <summary>
        /// Reads the document's compatibility option for HTML paragraph auto spacing and passes it
        /// to the visibility manager. A failure is only logged and leaves the manager's value as it
        /// was.
        /// </summary>
        private void SetWdDontUseHTMLParagraphAutoSpacing()
        {
            try
            {
                var flagWdDontUseHTMLParagraphAutoSpacing = doc.Compatibility(XWa.Enums.WdCompatibility.wdDontUseHTMLParagraphAutoSpacing);
                alertVisibilityManager.SetWdDontUseHTMLParagraphAutoSpacing(flagWdDontUseHTMLParagraphAutoSpacing);
            }
            catch (Exception e)
            {
                Log.DebugException("Can't get wdDontUseHTMLParagraphAutoSpacing", e);
            }
        }

        /// <summary>
        /// Runs the visibility manager's tasks, yielding where they yield, only while active;
        /// otherwise it yields once.
        /// </summary>
        private IEnumerable<Unit> TickUpdateVisibleAlertsYield()
        {
            if (IsActive)
            {
                foreach (var unit in alertVisibilityManager.DoNextTaskYield())
                {
                    yield return unit;
                }
            }
            else
            {
                yield return Default;
            }
        }

        /// <summary>
        /// Polls the active window's selection on each main-thread pass, so selection changes are
        /// noticed even without a Word selection event.
        /// </summary>
        private void TickCheckSelectionChange()
        {
            using (DebugThreadUsageTracker.Measure())
            {
                try
                {
                    var activeWindow = GetActiveWindow();
                    if (activeWindow != null)
                    {
                        // The first pass caches the window's Selection.
                        if (wordSelection == null)
                        {
                            wordSelection = activeWindow.Selection;
                        }
                        else
                        {
                            try
                            {
                                // Reading Range on a stale cached Selection throws, and the catch
                                // replaces it with the active window's current Selection.
                                var _ = wordSelection.Range;
                            }
                            catch (Exception e)
                            {
                                Log.WarnException("Error accessing current window selection.", e);
                                wordSelection = activeWindow.Selection;
                            }
                        }

                        // Every exception in this poll is logged at debug level and the pass goes
                        // on.
                        CheckIfSelectionChanged(wordSelection);
                    }
                }
                catch (Exception ex)
                {
                    Log.DebugException("", ex);
                }
            }
        }

        /// <summary>
        /// Places a found alert. One similar to an alert already placed is merged into it;
        /// otherwise it is added to the units and the alerts once each of its ranges has a range in
        /// the document, and dropped (with the tags already made) when one of them can't be placed.
        /// A plagiarism alert raises the document's plagiarism percentage to its own.
        /// </summary>
        private void AlertFound(AlertFoundInfo alertFoundInfo)
        {
            // The alert processor supplies the XAlert together with its plagiarism percentage.
            var alert = alertFoundInfo.Alert;
            // A similar alert already placed absorbs the new one through UpdateAlert instead of
            // being duplicated.
            var similarAlert = units.FindSimilarAlert(alert);
            if (similarAlert.IsSome)
            {
                similarAlert.Iter(existingAlert => UpdateAlert(existingAlert, alert));
                return;
            }

            // Every multirange alert must place all its ranges; if any can't, all of their tags
            // are disposed and the alert is dropped.
            var multirangeAlerts = alert.GetAllMultirangeAlerts();
            if (!multirangeAlerts.All(AllRangesInitialized))
            {
                multirangeAlerts.ToList().ForEach(DisposeAllAlertRanges);
                Log.Debug($"DROPPING ALERT #{alert.AlertId}: its ranges can't be placed in the document.");
                return;
            }

            // Added to the units before the alert collection, in the same order UpdateAlert uses.
            units.AddAlert(alert);
            alerts.Add(alert);
            // A null document percentage counts as 0. With a current value of null and an alert
            // percentage of 40 the result is 40; with a current value of 60 and an alert
            // percentage of 40 it stays 60.
            if (alertFoundInfo.PlagiarismPercentage > (plagiarismPercentSubject.Value ?? 0))
            {
                plagiarismPercentSubject.Set(alertFoundInfo.PlagiarismPercentage);
            }
        }

        /// <summary>
        /// Takes at most one message per call; Iter does nothing when the processor has none.
        /// </summary>
        private void TickProcessAlertsToAdd()
        {
            alertProcessor.GetNextAlertToAdd()
                          .Iter(ProcessSpellcheckingMessage);
        }

        /// <summary>
        /// Handles one queued message according to its kind, on the main thread.
        /// </summary>
        private void ProcessSpellcheckingMessage(SpellcheckingMessage msg)
        {
            using (DebugThreadUsageTracker.Measure())
            {
                // After placement the message's AlertProcessed callback, if any, is invoked
                // whether or not the alert was placed.
                if (msg.IsAlertFound)
                {
                    AlertFound(msg.AlertFoundInfo);
                    msg.AlertFoundInfo.AlertProcessed?.Invoke();
                }
                else if (msg.IsFinished)
                {
                    // With plagiarism on, the revision is marked finished by the
                    // plagiarism-finished message through its related revision instead.
                    if (!checkingSettings.IsPlagiarismEnabled())
                    {
                        units.OnFinishedAlertsToAddRevision(msg.FinishedInfo.Revision);
                    }
                }
                else if (msg.IsPlagiarismFinished)
                {
                    // The percentage becomes 0 only when the finished plagiarism revision is the
                    // one the current plagiarism diff was made for and no plagiarism alert is
                    // present.
                    if (msg.PlagiarismFinishedInfo.Revision == units.PlagiarismTextDiff.Rev &&
                        !alerts.ContainPlagiarismAlerts())
                    {
                        plagiarismPercentSubject.Set(0);
                    }

                    // Marks the grammar revision the plagiarism revision relates to as finished.
                    units.OnFinishedAlertsToAddRevision(msg.PlagiarismFinishedInfo.RelatedRevision);
                }
                else if (msg.IsRemoved)
                {
                    // Alerts are deleted by the server id carried in the removal, and the erased
                    // ones are recorded.
                    var erasedAlerts = alerts.DeleteAlerts(new[] { msg.Removed.id });
                    lock (deletedAlerts) deletedAlerts.AddRange(erasedAlerts);
                }
                else if (msg.IsEmotions)
                {
                    // Emotions go to the tone detector, whose Emotions feed the Emotions property.
                    toneDetector.EmotionsReceived(msg.Emotions);
                }
                else if (msg.IsAlertChanges)
                {
                    // Changes to an existing alert are applied directly to the collection.
                    alerts.UpdateAlert(msg.AlertChanges);
                }
            }
        }

        /// <summary>
        /// Tears the model down once. The lock makes the check and the setting of disposing atomic,
        /// so a second or concurrent call logs and returns. Setting Disposed inside the lock makes
        /// IsActive and IsChecking false at once.
        /// </summary>
        public void Dispose()
        {
            using (Log.DebugTraceMethod())
            {
                lock (disposingSync)
                {
                    if (disposing || IsState(SpellcheckingModelState.Disposed))
                    {
                        Log.Debug($"Already disposing. disposing = {disposing}. state = {modelState.Value}");
                        return;
                    }

                    disposing = true;
                    SetState(SpellcheckingModelState.Disposed);
                }

                // Subscriptions go first so that no checker or alert handler runs during the
                // teardown below.
                subscriptions.Dispose();

                checker.Dispose();
                marker?.Dispose();
                alerts.Dispose();
                // The scheduler is stopped before it is disposed, which ends MainThreadWork.
                cooperativeScheduler.Stop();
                cooperativeScheduler.Dispose();
                alertVisibilityManager.Dispose();
                
                checker.SpellcheckingSession.Dispose();

                // With doc cleared, later DocumentLength updates read None and DisposeIfClosed
                // would throw on access and dispose again, which the guard above turns into an
                // early return.
                doc = null;
            }
        }

        /// <summary>
        /// Stops checking and then disposes, unless disposal has already begun. StopCheck can
        /// itself dispose through DisposeIfClosed; the following Dispose then returns early.
        /// </summary>
        private void ShutDownInternal()
        {
            if (!disposing && !IsState(SpellcheckingModelState.Disposed))
            {
                StopCheck();
                Dispose();
            }
        }

        /// <summary>
        /// Only an active model is stopped. A failure to stop marking is logged and does not
        /// prevent the scheduler, unit sync and checker from stopping or the last action from being
        /// committed.
        /// </summary>
        private void StopCheck()
        {
            if (IsActive)
            {
                Log.Debug("StopCheck!");
                try
                {
                    marker.StopMarkAlerts();
                }
                catch (Exception e)
                {
                    Log.Error(e);
                }

                cooperativeScheduler.Stop();
                unitsSync.Active = false;
                checker.Stop();
                alerts.CommitLastAction();

                // A closed document is disposed; an open one goes to NotChecked and can be started
                // again by StartCheck.
                if (!DisposeIfClosed())
                    SetState(SpellcheckingModelState.NotChecked);

                Log.Debug("Check stopped");
            }
        }

        /// <summary>
        /// Stops only submission: the checker stops, but unit sync and the scheduler keep running.
        /// A Checking state becomes Checked, and other states are left alone.
        /// </summary>
        private void StopSubmitting()
        {
            notSubmitting = true;
            checker.Stop();
            if (IsState(SpellcheckingModelState.Checking))
                SetState(SpellcheckingModelState.Checked);
        }

        /// <summary>
        /// Clears the unit revisions and the checker's pending diffs and requests a recheck, so the
        /// next submission is made without the earlier revision history.
        /// </summary>
        private void ResumeSubmitting()
        {
            notSubmitting = false;
            units.ClearRevisions();
            checker.ClearDiffsToSubmit();
            units.RecheckNeeded = true;
        }

        /// <summary>
        /// Reading the document's name throws once the document is no longer available; that is
        /// taken as closed, and the model is disposed and true returned.
        /// </summary>
        public bool DisposeIfClosed()
        {
            try
            {
                var _ = doc.Name;
            }
            catch (Exception ex)
            {
                Log.DebugException(string.Empty, ex);
                Dispose();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Starts checking only from the enum's default value, NotChecked or Cleaned; other states
        /// are left alone.
        /// </summary>
        private void StartCheck(Option<CensoredTextSearchType> censoredTextSearchType)
        {
            if (new[] { default(SpellcheckingModelState), SpellcheckingModelState.NotChecked, SpellcheckingModelState.Cleaned}.Any(IsState))
            {
                Log.Debug("Starting checking...");

                // The compatibility flag is refreshed before visible alerts are laid out again
                // below.
                SetWdDontUseHTMLParagraphAutoSpacing();

                units.RecheckNeeded = true;

                // A previous StopSubmitting is undone, so TickTestCheckFinished can report
                // Checking again.
                if (notSubmitting)
                    ResumeSubmitting();

                SetState(SpellcheckingModelState.Checking);
                checker.Start();

                // Unit sync is reset after the checker starts and before units are built or
                // synced.
                unitsSync.Reset();

                // Units are built from the document only when there are none yet and a censored
                // text search type is given; otherwise sync starts from the first unit.
                if (units.Count == 0 && censoredTextSearchType.IsSome)
                {
                    unitsSync.CreateUnitsFromDoc(censoredTextSearchType);
                }
                else
                {
                    unitsSync.PostCommandFirst(false);
                }

                // Unit sync is switched on only after it has been given its first work.
                unitsSync.Active = true;

                // Alert Selection ReLoad
                alertVisibilityManager.Reset();
                // Marking starts last, after the visibility manager has been reset.
                marker.StartMarkAlerts();
                Log.Debug("Starting checking - OK!");
            }
        }

        /// <summary>
        /// Records selection moves and updates the focused alert. Nothing happens when inactive or
        /// without a selection. The range is handed to unit sync even when focus changes are
        /// suppressed. The alert visible at the selection start is then focused. For example, a
        /// caret moving from (10, 10) to (15, 15) inside a visible alert focuses it, and a move to
        /// a spot without one clears the focus.
        /// </summary>
        private void CheckIfSelectionChanged(Selection newWordSelection)
        {
            if (!IsActive || newWordSelection == null) return;

            try
            {
                var range = newWordSelection.Range;
                if (range == null) return;
                // Only start and end are compared, so a selection reported again with the same
                // positions is ignored.
                var newSelection = (range.Start, range.End);

                if (currentSelection == newSelection)
                    return;

                currentSelection = newSelection;

                unitsSync.AddRangeToCheck(range);

                // In NotChecked, or while the add-in moves the selection itself, focus is left as
                // it is.
                if (IsState(SpellcheckingModelState.NotChecked) || !IsEventEnabled(DisabledEvent.SelectionChanged))
                    return;

                var newAlertSelection = alertVisibilityManager.GetVisibleAlert(currentSelection.Start);
                if (newAlertSelection == null)
                {
                    if (alerts.FocusedAlert.Value != null)
                    {
                        alerts.FocusAlert(null);
                    }
                }
                else if (newAlertSelection.Alert != alerts.FocusedAlert.Value?.Alert ||
                         newAlertSelection.SubAlert != alerts.FocusedAlert.Value?.SubAlert)
                {
                    // An ignored alert under the selection is not focused.
                    if (!newAlertSelection.Alert.IsIgnored)
                        alerts.FocusAlert(newAlertSelection);
                }
            }
            catch (Exception ex)
            {
                Log.ErrorException("Error occured while checking for selection change", ex);
                // After any error the highlight is removed, so no stale highlight is left; a
                // failure there is only logged.
                try
                {
                    marker.RemoveHighlight();
                }
                catch (Exception inner)
                {
                    Log.ErrorException("Error occured while trying to remove highlight", inner);
                }
            }
        }

        /// <summary>The add-in puts no items of its own on Word's context menu.</summary>
        public IEnumerable<ContextMenuItem> GetContextMenuItemsForSelection(Selection sel) => Enumerable.Empty<ContextMenuItem>();

        /// <summary>
        /// Word's selection event and the polling in TickCheckSelectionChange share this path, and
        /// the currentSelection comparison makes repeated reports harmless.
        /// </summary>
        public void OnDocumentSelectionChanged(Selection sel)
        {
            CheckIfSelectionChanged(sel);
        }

        /// <summary>
        /// NotAnalyzed, NotChecked and Disposed are inactive; every other state counts as active.
        /// </summary>
        private bool IsActive => modelState.Value != SpellcheckingModelState.NotAnalyzed && modelState.Value != SpellcheckingModelState.NotChecked && modelState.Value != SpellcheckingModelState.Disposed;

        /// <summary>
        /// The states in which received alerts are accepted and the finished test runs.
        /// </summary>
        private bool IsChecking => modelState.Value == SpellcheckingModelState.Checking || modelState.Value == SpellcheckingModelState.Cleaned || modelState.Value == SpellcheckingModelState.Checked;

        /// <summary>
        /// Marks an alert viewed at most once and reports the view to the session if there is one;
        /// send errors are only logged.
        /// </summary>
        private void SetAlertViewed(AlertSelection selection)
        {
            var alert = selection?.Alert;

            if (alert != null && !alert.Viewed)
            {
                alert.Viewed = true;
                ApiModel?.AlertViewed(alert.Alert)
                         .StartAsTaskSafe(
                             null,
                             ex => Log.ErrorException("Error sending alert feedback", ex));
            }
        }

        private enum DisabledEvent
        {
            SelectionChanged,
        }

        private T RunWithDisabledSelectionEvent<T>(Func<T> func)
        {
            return RunWithDisabledEvent(DisabledEvent.SelectionChanged, func);
        }

        /// <summary>
        /// A single slot, not a stack: the finally block clears it to null even when func throws.
        /// </summary>
        private T RunWithDisabledEvent<T>(DisabledEvent disabledEvent, Func<T> func)
        {
            this.disabledEvent = disabledEvent;
            try
            {
                return func();
            }
            finally
            {
                this.disabledEvent = null;
            }
        }

        private bool IsEventEnabled(DisabledEvent disabledEvent)
        {
            return this.disabledEvent != disabledEvent;
        }

        #region IAlertProcessor implementation

        #region Ignore

        /// <summary>
        /// Runs on the Word thread after unit sync. A Fail result is returned when sync can't
        /// finish within the budget.
        /// </summary>
        public Task<IgnoreResult> IgnoreAlert(IAlert alert)
        {
            return RunInWordThread(
                () => RunWithUnitSync(() => 
                    Ignore((XAlert) alert), 
                    new IgnoreResult(alert, AlertActionResult.Fail, null)));
        }

        /// <summary>
        /// Pairs one multirange alert with the text to write. After a successful replace,
        /// Replacement holds the original text, so the same object drives the undo.
        /// </summary>
        private class ReplacementRangeInfo
        {
            public IMultirangeAlert MultirangeAlert { get; set; }

            public string Replacement { get; set; }
        }

        /// <summary>
        /// The outcome of replacing one range, with undo information on success only.
        /// </summary>
        private class ReplaceRangeResult
        {
            public AlertActionResult Result { get; }

            public ReplacementRangeInfo UndoReplacementRangeInfo { get; }

            public ReplaceRangeResult(AlertActionResult result, ReplacementRangeInfo undoReplacementRangeInfo = null)
            {
                Result = result;
                UndoReplacementRangeInfo = undoReplacementRangeInfo;
            }
        }

        /// <summary>
        /// Everything needed to replace, or restore, all ranges of one alert; the label is sent
        /// with the acceptance.
        /// </summary>
        private class ReplacementMultiRangeInfo
        {
            public IAlert Alert { get; set; }

            public string ReplacementLabel { get; set; }

            public IList<ReplacementRangeInfo> ReplacementRangeInfos { get; set; }
        }

        #endregion

        #region Mute

        /// <summary>
        /// Runs on the Word thread without waiting for unit sync, unlike ignore, replace and add to
        /// dictionary.
        /// </summary>
        public Task<MuteResult> MuteAlert(IAlert alert)
        {
            return RunInWordThread(() => Mute((XAlert) alert));
        }

        public void SendEmotionFeedback(IEmotion emotion, EmotionFeedback userFeedback)
        {
            toneDetector.SendEmotionFeedback(emotion, userFeedback);
        }

        /// <summary>
        /// An empty list succeeds at once without a trip to the Word thread. Otherwise the last
        /// action is committed, each category is unmuted in the collection and removed from the
        /// local record, and then the server is told. A Fail result is returned if the submission
        /// can't start.
        /// </summary>
        public Task<MuteResult> UnMuteCategories(Seq<string> categoryNames)
        {
            if (categoryNames.IsEmpty)
            {
                return Task.FromResult(new MuteResult(AlertActionResult.Success));
            }

            return RunInWordThread(() =>
            {
                alerts.CommitLastAction();

                categoryNames.Iter(categoryName =>
                {
                    alerts.MutingCategory(false, categoryName);
                    mutedCategories.Remove(categoryName);
                });
                // Success here means the request was started; the acknowledgement is handled later
                // in SubmitMuting.
                return TryExtensions.Try(SubmitMuting(MuteType.Unmute, categoryNames.ToArray()))
                                    .IfFail(ex =>
                                    {
                                        Log.ErrorException("Unmute failed", ex);
                                        return new MuteResult(AlertActionResult.Fail);
                                    });
            });
        }

        /// <summary>
        /// Muting needs both a category and a description; the query over the two options is None
        /// if either is missing. On success the alert is muted and the category is recorded with
        /// its description.
        /// </summary>
        private MuteResult Mute(XAlert alert)
        {
            var cardLayoutInfo = from category in alert.CardLayoutMuteCategory 
                                 from description in alert.CardLayoutMuteCategoryDescripiton 
                                 select (category, description);
            
            return cardLayoutInfo.Match(
                muteData =>
                    {
                        // The focused sub-alert is captured now so the undo can bring the view
                        // back to it.
                        var subAlert = alerts?.FocusedAlert.Value?.SubAlert;
                        
                        // The undo unmutes and blocks on the result, since the undo delegate must
                        // return a value synchronously.
                        var res = TryExtensions.Try(SubmitMuting(MuteType.Mute, new[] { muteData.category },
                            () => UnMute(alert, subAlert).Result));
                        
                        return res.Match(r =>
                            {
                                alerts.Mute(alert);
                                mutedCategories.Add(muteData.category, muteData.description);
                                return r;
                            },
                            ex =>
                            {
                                Log.ErrorException("Mute failed", ex);
                                return new MuteResult(AlertActionResult.Fail);

                            });
                    },
                () =>
                    {
                        Log.Error("Trying to mute Alert without mute category/description, Alert Id: " + alert.AlertId);
                        return new MuteResult(AlertActionResult.Fail);
                    });
        }

        /// <summary>
        /// Unmutes the alert's category. On success it runs with selection events disabled, because
        /// moving the view to the sub-alert or alert must not change the focus, then unmutes and
        /// forgets the category. The undo mutes again.
        /// </summary>
        private MuteResult UnMute(XAlert alert, ISubAlert subAlert = null)
        {
            return alert.CardLayoutMuteCategory.Match(muteCategory =>
                    {
                        var res = TryExtensions.Try(SubmitMuting(MuteType.Unmute, new[] { muteCategory },
                            () => Mute(alert).Result));

                        return res.Match(r =>
                                             RunWithDisabledSelectionEvent(() =>
                                             {
                                                 alertVisibilityManager.MoveToMultirangeAlertViewPort(subAlert ?? (IMultirangeAlert) alert);
                                                 alerts.UnMute(alert, subAlert);
                                                 mutedCategories.Remove(muteCategory);
                                                 return r;
                                             }),
                                         ex =>
                                         {
                                             Log.ErrorException("Unmute failed", ex);
                                             return new MuteResult(AlertActionResult.Fail);
                                         });
                    },
                                                     () =>
                                                     {
                                                         Log.Error("Trying to un-mute on Alert without mute category, Alert Id: " + alert.AlertId);
                                                         return new MuteResult(AlertActionResult.Fail);
                                                     });
        }

        /// <summary>
        /// Skips empty arrays; the submission's outcome is not used.
        /// </summary>
        private void ResubmitMutedCategoriesIfNeeded(MuteType muteType, string[] muteCategories)
        {
            if (muteCategories.Length == 0) 
                return;

            RunInWordThread(() =>
                            {
                                TryExtensions.Try(SubmitMuting(muteType, muteCategories));
                                return unit;
                            });
        }

        /// <summary>
        /// Starts the server call without waiting for it and returns Success at once. When the
        /// server acknowledges, the local record is acknowledged and the outcome scores are
        /// updated; errors are only logged. An undo, when given, is wrapped to run on the Word
        /// thread.
        /// </summary>
        private Try<MuteResult> SubmitMuting(MuteType muteType, string[] muteCategories, Func<AlertActionResult> undo = null)
        {
            return Try(() =>
            {
                ApiModel.Mute(muteType, MuteScope.Global, muteCategories)
                        .StartAsTaskSafe(
                            alertAck =>
                            {
                                mutedCategories.Acknowledge(muteCategories, muteType.IsMute);
                                UpdateOutcomeScores(alertAck);
                            },
                            ex => Log.ErrorException("Failed to submit muted categories.", ex));

                return new MuteResult(AlertActionResult.Success,
                    undo == null ? null : (Func<Task<AlertActionResult>>) (() => RunInWordThread(undo)));
            });
        }

        /// <summary>
        /// The server's acknowledgement of a feedback carries the document's new outcome scores,
        /// when it has them.
        /// </summary>
        private void UpdateOutcomeScores(Microsoft.FSharp.Core.FSharpOption<FeedbackAlertAck> alertAck)
        {
            // Either the option or its scores may be missing, and then nothing changes.
            var outcomeScores = alertAck?.Value?.outcomeScores;
            if (outcomeScores != null)
            {
                checker.OutcomeScores.Set(outcomeScores.Value);
            }
        }

        #endregion

        /// <summary>
        /// Pairs each muted category with the number of muted alerts counted for it; the list is
        /// built at once, not on later enumeration.
        /// </summary>
        public IEnumerable<MutedCategoryInfo> GetMutedCategoryInfos()
        {
            var result = mutedCategories.GetMutedCategories().Select(mCat =>
                                                                     {
                                                                         var foundAlertsCount = alerts.AlertCounter
                                                                             .GetMutedAlertsCountByCategory(
                                                                                 mCat.category);
                                                                         return (mCat, foundAlertsCount);
                                                                     });
            return result.Select(x => new MutedCategoryInfo
            {
                Name = x.Item1.category,
                Description = x.Item1.description,
                AlertsCount = x.Item2
            }).ToList();
        }

        /// <summary>
        /// Ignores an alert. The value XUnitsSync gets from each context range's Word range is
        /// stored in RightCharAfterChange, and UndoIgnore clears it. The server is told, the
        /// focused sub-alert is kept for the undo, and the alert is ignored in the collection. A
        /// failure is logged and rethrown wrapped.
        /// </summary>
        private IgnoreResult Ignore(XAlert m)
        {
            try
            {
                foreach (var ar in m.GetAllContextAlertRanges())
                {
                    ar.RightCharAfterChange = XUnitsSync.GetRightCharFromRange(XAlertTag.GetRange(ar));
                }

                ApiModel?.IgnoreAlert(m.Alert)
                                 .StartAsTaskSafe(
                                     UpdateOutcomeScores,
                                     ex =>
                                         Log.ErrorException("Couldn't ignore alert", ex));

                var subAlert = alerts?.FocusedAlert.Value?.SubAlert;

                alerts?.Ignore(m);

                // The undo goes back through the Word thread and unit sync, like the original
                // action.
                return new IgnoreResult(m, AlertActionResult.Success, () => RunInWordThread(() => RunWithUnitSync(() => UndoIgnore(m, subAlert), AlertActionResult.Fail)));
            }
            catch (Exception ex)
            {
                Log.ErrorException("!!! Ignore failed for alert #" + m.AlertId, ex);
                throw new Exception("Ignore failed", ex);
            }
        }

        /// <summary>
        /// Clears the stored right characters, tells the server, restores the alert and moves the
        /// view to it, all with selection events disabled. A failure is logged and turned into
        /// Fail.
        /// </summary>
        private AlertActionResult UndoIgnore(XAlert m, ISubAlert subAlert = null)
        {
            return RunWithDisabledSelectionEvent(() =>
            {
                var res = Try(() =>

                    {
                        foreach (var ar in m.GetAllContextAlertRanges())
                        {
                            ar.RightCharAfterChange = null;
                        }
                        ApiModel?.AlertUndo(m.Alert)
                                 .StartAsTaskSafe(
                                     UpdateOutcomeScores,
                                     ex =>
                                         Log.ErrorException("Can't undo alert: ignore",
                                             ex));

                        alerts.UndoIgnore(m, subAlert);

                        alertVisibilityManager.MoveToMultirangeAlertViewPort(subAlert ?? (IMultirangeAlert) m);
                        return AlertActionResult.Success;
                    }).IfFail(ex =>
                    {
                        Log.ErrorException("!!! UndoIgnore failed for alert #" + m.AlertId, ex);
                        return AlertActionResult.Fail;
                    });
                return res;
            });
        }
        #region ReplaceMultiRangeAlert

        /// <summary>
        /// The text for each multirange alert is the alternative applied to that alert's context
        /// text; a missing alert or context passes null.
        /// </summary>
        public Task<ReplaceResult> ReplaceAlert(IAlert alert, string replacementLabel, IList<Tuple<IMultirangeAlert, IAlternative>> replacements)
        {
            return RunInWordThread(() => RunWithUnitSync(() => Replace(new ReplacementMultiRangeInfo
                                                                                  {
                                                                                      Alert = alert,
                                                                                      ReplacementLabel = replacementLabel,
                                                                                      ReplacementRangeInfos = replacements.Select(r => new ReplacementRangeInfo
                                                                                                                                             {
                                                                                                                                                 MultirangeAlert = r.Item1,
                                                                                                                                                 Replacement = r.Item2.Apply(r.Item1?.Context?.Text)
                                                                                                                                             })
                                                                                                                      .ToList()
                                                                                  }), new ReplaceResult(alert, AlertActionResult.Fail)));
        }

        /// <summary>
        /// Replaces every range of an alert with screen updating and selection events off. Invalid
        /// from any range deletes the alert, requests a recheck and returns Invalid, and Ignore
        /// returns Ignore; these returns leave earlier successful ranges as they are. Once all
        /// ranges succeed, the view returns to its previous top, the server is told the alert was
        /// accepted, and the alert is ignored and a recheck requested.
        /// </summary>
        private ReplaceResult Replace(ReplacementMultiRangeInfo alertAndReplacements)
        {
            return RunWithDisabledSelectionEvent(() => wordOperationContext.RunWithDisabledScreenUpdating(() =>
            {
                if (!(alertAndReplacements.Alert is XAlert alertToReplace))
                    return new ReplaceResult(alertAndReplacements.Alert, AlertActionResult.Fail);

                // The focused sub-alert's top wins over the alert's; both are read before editing
                // changes positions.
                var top = alerts?.FocusedAlert.Value?.SubAlert?.Top
                          ?? alerts?.FocusedAlert.Value?.Alert?.Top;

                var focusedSubAlert = alerts?.FocusedAlert.Value?.SubAlert;

                var multiRangeAlertToSelect = focusedSubAlert ?? (IMultirangeAlert) alerts?.FocusedAlert.Value?.Alert;

                var unds = new List<ReplacementRangeInfo>();

                foreach (var replacementInfo in alertAndReplacements.ReplacementRangeInfos)
                {
                    var singleReplaceResult = Replace(alertToReplace, replacementInfo);

                    if (singleReplaceResult.Result == AlertActionResult.Invalid)
                    {
                        alertToReplace.Delete();
                        units.RecheckNeeded = true;

                        return new ReplaceResult(alertToReplace, AlertActionResult.Invalid);
                    }
                    else if (singleReplaceResult.Result == AlertActionResult.Ignore)
                    {
                        return new ReplaceResult(alertToReplace, AlertActionResult.Ignore);
                    }
                    else if (singleReplaceResult.Result == AlertActionResult.Success)
                    {
                        unds.Add(singleReplaceResult.UndoReplacementRangeInfo);
                    }
                }

                if (top != null)
                    alertVisibilityManager.MoveToMultirangeAlertViewPort(multiRangeAlertToSelect, false, top.Value);

                // Storing Word's selection after the edit keeps the next selection check from
                // treating the replacement's own caret move as a user move.
                var selectedRange = doc.Application.Selection.Range;

                currentSelection = (selectedRange.Start, selectedRange.End);

                ApiModel?.AlertAccepted(alertToReplace.Alert, alertAndReplacements.ReplacementLabel)
                                 .StartAsTaskSafe(
                                     UpdateOutcomeScores,
                                     ex =>
                                         Log.ErrorException($"Failed to 'accept' alert #{alertToReplace.AlertId}", ex));

                alerts?.Ignore(alertToReplace);
                units.AppliedAlert = true;
                units.RecheckNeeded = true;

                var undoReplacementMultiRangeInfo = new ReplacementMultiRangeInfo { Alert = alertToReplace, ReplacementRangeInfos = unds };
                // The undo covers only the ranges that succeeded, collected in unds.
                return new ReplaceResult(alertToReplace, AlertActionResult.Success, () => RunInWordThread(() => RunWithUnitSync(() => UndoReplace(undoReplacementMultiRangeInfo, focusedSubAlert), AlertActionResult.Fail)));
            }));
        }

        /// <summary>
        /// Replaces one range. Returns Ignore when the unit is missing or erased or the selection
        /// replace fails, Invalid when the tag's text no longer matches the context text or on any
        /// exception, and Success with undo information otherwise.
        /// </summary>
        private ReplaceRangeResult Replace(XAlert alertToReplace, ReplacementRangeInfo alertRangeAndReplacement)
        {
            try
            {
                IMultirangeAlert multirangeAlertToReplace = alertRangeAndReplacement.MultirangeAlert;
                string replacement = alertRangeAndReplacement.Replacement;

                multirangeAlertToReplace = multirangeAlertToReplace.CheckIfNull(nameof(multirangeAlertToReplace));
                replacement = replacement.CheckIfNull(nameof(replacement));

                IAlertRange replaceContext = multirangeAlertToReplace.Context;
                replaceContext = replaceContext.CheckIfNull(nameof(replaceContext));

                var contextTag = XAlertTag.GetTag(replaceContext);

                var unit = (XWordUnit) XAlert.GetAlertRangeUnit(multirangeAlertToReplace);
                // An erased unit can't be edited.
                if (unit != null && !unit.Erased)
                {
                    var originalText = contextTag?.Text;
                    // The text under the tag must still equal the context the alert was made for.
                    if (originalText != null &&
                        originalText.EqualsToAlertText(replaceContext.Text))
                    {
                        if (MultirangeAlertReplaceText(multirangeAlertToReplace, replacement))
                        {
                            // Recorded from the replacement range, so unit sync can take the edit
                            // into account.
                            replaceContext.RightCharAfterChange = XUnitsSync.GetRightCharFromRange(contextTag.ReplacementRange);
                            // Sync restarts from the unit before the edited one, or from the first
                            // unit when there is none before it.
                            var existingUnit = (XWordUnit) units.Prev(unit);
                            if (existingUnit != null)
                            {
                                unitsSync.PostCommandNext(existingUnit, true);
                            }
                            else
                            {
                                unitsSync.PostCommandFirst(true);
                            }

                            // The same object now carries the original text back for
                            // UndoSingleReplace.
                            alertRangeAndReplacement.Replacement = originalText;
                            return new ReplaceRangeResult(AlertActionResult.Success, alertRangeAndReplacement);
                        }
                        return new ReplaceRangeResult(AlertActionResult.Ignore);
                    }

                    Log.Error("Replace alert fail. Text mismatch. alertId = #" + alertToReplace.AlertId +
                              ". replacement = '" + replacement + "'");
                    return new ReplaceRangeResult(AlertActionResult.Invalid);
                }

                return new ReplaceRangeResult(AlertActionResult.Ignore);
            }
            catch (Exception ex)
            {
                Log.ErrorException("Replace alert fail. General. alertId = #" + alertToReplace.AlertId +
                                   ". error = " + ex.Message, ex);
                return new ReplaceRangeResult(AlertActionResult.Invalid);
            }
        }

        /// <summary>
        /// Edits go through the active window's selection inside RunWithCustomRecord, which is
        /// given the replacement text; false is returned when there is no active window.
        /// </summary>
        private bool MultirangeAlertReplaceText(IMultirangeAlert ma, string replacement)
        {
            var wnd = GetActiveWindow();
            if (wnd == null)
                return false;

            return wordOperationContext.RunWithCustomRecord(replacement, () => XAlertTag.ReplaceTextViaSelection(ma, replacement, wnd.Selection));
        }

        /// <summary>
        /// Undoes each recorded range and returns the first non-success result, or Success if all
        /// succeeded. For example, [Success, Invalid, Fail] gives Invalid. If any range was
        /// restored, the alert is marked restored and unignored. In every case the view moves to it
        /// and a recheck is requested.
        /// </summary>
        private AlertActionResult UndoReplace(ReplacementMultiRangeInfo alertAndReplacements, ISubAlert subAlert = null)
        {
            return RunWithDisabledSelectionEvent(() => wordOperationContext.RunWithDisabledScreenUpdating(() =>
            {
                var multirangeAlert = alertAndReplacements.Alert;

                if (!(multirangeAlert is XAlert alertToRestore))
                    return AlertActionResult.Fail;

                var multiRangeAlertToSelect = subAlert ?? (IMultirangeAlert) alertToRestore;
                var top = subAlert?.Top ?? alertToRestore.Top;

                // The list is built at once, so every range is attempted before the results are
                // combined.
                var results = alertAndReplacements.ReplacementRangeInfos.Select(rri => UndoSingleReplace(alertToRestore, rri)).ToList();

                var res = results.Any(r => r != AlertActionResult.Success) ? results.First(r => r != AlertActionResult.Success) : AlertActionResult.Success;

                if (results.Any(r => r == AlertActionResult.Success))
                {
                    alertToRestore.isRestored.Set(true);
                    alerts.UndoIgnore(alertToRestore, subAlert);
                }

                alertVisibilityManager.MoveToMultirangeAlertViewPort(multiRangeAlertToSelect, false, top);

                units.RecheckNeeded = true;

                return res;
            }));
        }

        /// <summary>
        /// Writes a range's original text back. Returns Ignore when the unit is gone or erased or
        /// the tag is disposed, Invalid when the text under the replacement no longer equals the
        /// replaced text, and Fail when the write fails. Exceptions are logged and rethrown.
        /// </summary>
        private AlertActionResult UndoSingleReplace(IAlert alertToRestore, ReplacementRangeInfo replacementInfo)
        {
            IMultirangeAlert ma = replacementInfo.MultirangeAlert;
            string replacement = replacementInfo.Replacement;

            try
            {
                // Cleared before anything else, as UndoIgnore does.
                ma.Context.RightCharAfterChange = null;

                var contenxtTag = XAlertTag.GetTag(ma.Context);

                var unit = (XWordUnit) XAlert.GetAlertRangeUnit(ma);
                if (unit != null && !unit.Erased && !contenxtTag.IsDisposed)
                {
                    var originalText = contenxtTag.ReplacementRange.Text;
                    if (originalText != null &&
                        originalText.EqualsToAlertText(ma.Context.ReplacedText))
                    {
                        // Here Replacement holds the original text saved by Replace.
                        if (MultirangeAlertReplaceText(ma, replacement))
                        {
                            ApiModel?.AlertUndo(alertToRestore.Alert)
                                     .StartAsTaskSafe(
                                         UpdateOutcomeScores,
                                         ex => Log.ErrorException("Can't undo alert: apply", ex));

                            // Sync restarts from the unit before the edited one, as in Replace.
                            var existingUnit = (XWordUnit) units.Prev(unit);
                            if (existingUnit != null)
                            {
                                unitsSync.PostCommandNext(existingUnit, true);
                            }
                            else
                            {
                                unitsSync.PostCommandFirst(true);
                            }
                            return AlertActionResult.Success;
                        }

                        return AlertActionResult.Fail;
                    }

                    return AlertActionResult.Invalid;
                }

                return AlertActionResult.Ignore;
            }
            catch (Exception)
            {
                Log.Error(
                    "UndoReplace failed for replacement '" + replacement + "' for alert #" + alertToRestore.AlertId);
                throw;
            }
        }
        #endregion

        #region AddToDictionary

        /// <summary>
        /// Runs on the Word thread after unit sync. A Fail result is returned when sync can't
        /// finish within the budget.
        /// </summary>
        public Task<AddToDictionaryResult> AddToDictionary(IAlert alert)
        {
            return RunInWordThread(() => RunWithUnitSync(() => 
                AddToDictionaryInternal(alert), new AddToDictionaryResult(alert, AlertActionResult.Fail)));
        }
        #endregion

        #region AddToDictionary

        /// <summary>
        /// Records the right characters of the context ranges, then lets the collection add the
        /// word and send it to the server through the callback. Exceptions are traced and rethrown.
        /// </summary>
        private AddToDictionaryResult AddToDictionaryInternal(IAlert mistake)
        {
            var xMistake = (XAlert)mistake;
            try
            {
                foreach (var alertRange in xMistake.GetAllContextAlertRanges()) 
                {
                    alertRange.RightCharAfterChange = XUnitsSync.GetRightCharFromRange(XAlertTag.GetRange(alertRange));
                }

                // The server call is made from inside the collection's callback, with the alert it
                // passes.
                alerts?.AddToDictionary(xMistake,
                        a => ApiModel?.AddToDictionary(a.Alert)
                                      .StartAsTaskSafe(
                                          UpdateOutcomeScores,
                                          ex =>
                                              Log.ErrorException("Couldn't add to dictionary", ex)));
                return new AddToDictionaryResult(xMistake, AlertActionResult.Success, () => RunInWordThread(() => RunWithUnitSync(() => UndoAddToDictionary(xMistake), AlertActionResult.Fail)));
            }
            catch (Exception)
            {
                Log.Trace("!!! AddToDictionary failed for #" + xMistake.AlertId);
                throw;
            }
        }

        /// <summary>
        /// Clears the stored right characters, moves the view to the alert and undoes the
        /// dictionary addition, with selection events disabled.
        /// </summary>
        private AlertActionResult UndoAddToDictionary(XAlert a)
        {
            return RunWithDisabledSelectionEvent(() =>
            {
                var res = Try(() =>
                    {
                        foreach (var alertRange in a.GetAllContextAlertRanges()) {
                            alertRange.RightCharAfterChange = null;
                        }

                        alertVisibilityManager.MoveToMultirangeAlertViewPort(a);
                        alerts.UndoAddToDictionary(a);
                        return AlertActionResult.Success;
                    })
                    .IfFail(ex =>
                    {
                        Log.ErrorException("!!! UndoIgnore failed for alert #" + a.AlertId, ex);
                        return AlertActionResult.Fail;
                    });

                return res;
            });
        }

        #endregion

        #region FocusAlert

        /// <summary>
        /// A null alert succeeds without doing anything, and an ignored one fails. Otherwise, on
        /// the Word thread with selection events off, the last action is committed, the alert is
        /// focused with the given sub-alert or its first sub-alert, and the view moves to it at the
        /// desired top.
        /// </summary>
        public async Task<FocusAlertResult> FocusAlert(IAlert alert, ISubAlert subAlert, int desiredAlertTop)
        {
            if (alert == null)
                return FocusAlertResult.Success;
            if (alert.IsIgnored)
                return FocusAlertResult.Fail;

            await RunInWordThread(() => RunWithDisabledSelectionEvent(() =>
            {
                alerts.CommitLastAction();

                var showMultiRangeAlert = subAlert ?? (IMultirangeAlert) alert;

                // Null when the alert has no sub-alerts and none was given.
                ISubAlert showMultiRangeAlertToSelect = subAlert ?? alert.SubAlerts.FirstOrDefault();

                alerts.FocusAlert(new AlertSelection(alert, showMultiRangeAlertToSelect));

                alertVisibilityManager.MoveToMultirangeAlertViewPort(showMultiRangeAlert, true, desiredAlertTop);
                return Unit.Default;
            }));

            return FocusAlertResult.Success;
        }

        #endregion

        #region CommitLastAction

        public void CommitLastAction()
        {
            alerts.CommitLastAction();
        }

        #endregion

        #region ShowNextAlertsBlock ShowPrevAlertsBlock

        public IObservableProperty<bool> CanShowNextAlertsBlock => alertVisibilityManager.CanShowNextAlertsBlock;
        public IObservableProperty<bool> CanShowNextSubAlertsBlock => alertVisibilityManager.CanShowNextSubAlertsBlock;

        /// <summary>
        /// Block navigation runs on the Word thread through the scheduler.
        /// </summary>
        public Task ShowNextAlertsBlock()
        {
            return cooperativeScheduler.RunInWordThread(() => alertVisibilityManager.ShowNextAlert());
        }

        public Task ShowNextSubAlertsBlock(int? desiredTop = null)
        {
            return cooperativeScheduler.RunInWordThread(() => alertVisibilityManager.ShowNextSubAlert(desiredTop));
        }

        public IObservableProperty<bool> CanShowPrevAlertsBlock => alertVisibilityManager.CanShowPrevAlertsBlock;
        public IObservableProperty<bool> CanShowPrevSubAlertsBlock => alertVisibilityManager.CanShowPrevSubAlertsBlock;

        public Task ShowPrevAlertsBlock()
        {
            return cooperativeScheduler.RunInWordThread(() => alertVisibilityManager.ShowPrevAlert());
        }

        public Task ShowPrevSubAlertsBlock(int? desiredTop = null)
        {
            return cooperativeScheduler.RunInWordThread(() => alertVisibilityManager.ShowPrevSubAlert(desiredTop));
        }

        #endregion

        #endregion

        #region IDocumentState implementation

        /// <summary>
        /// Setting the current state again does nothing, and Errored is never stored by this
        /// method.
        /// </summary>
        private void SetState(SpellcheckingModelState modelState)
        {
            if (this.modelState.Value != modelState && modelState != SpellcheckingModelState.Errored)
            {
                Log.Debug($"Setting spellchecking state to {modelState}");
                this.modelState.Set(modelState);
            }
        }

        private bool IsState(SpellcheckingModelState state)
        {
            return modelState.Value == state;
        }

        #endregion

        #region IDocument implementation

        public IObservable<ISpellcheckingSession> SpellcheckingSession => spellcheckingSession;

        public IObservableProperty<SpellcheckingModelState> State => modelState;

        /// <summary>
        /// Both run on the Word thread; StopCheck acts only when active.
        /// </summary>
        public Task DisableProcessing() => RunInWordThread(StopCheck);

        public Task DisableSubmitting() => RunInWordThread(StopSubmitting);

        /// <summary>
        /// The scheduler is started before StartCheck is queued on it.
        /// </summary>
        public Task EnableProcessing()
        {
            cooperativeScheduler.Start();
            return RunInWordThread(() => StartCheck(officeWindow.GetCensoredTextSearchType()));
        }

        public Task ShutDown() => RunInWordThread(ShutDownInternal);

        /// <summary>
        /// Window size changes need no handling here.
        /// </summary>
        public void OnWindowSizeChanged(int left, int top, int width, int height)
        {
        }

        /// <summary>
        /// Applies new settings on the Word thread unless disposal has begun. The filter and
        /// plagiarism flag come from the personalized settings. When plagiarism is newly turned on
        /// and there is no plagiarism diff, or the text has changed since it, a plagiarism
        /// submission is forced, with a zero percentage reset to null, unless submitting is
        /// stopped. The stored settings are replaced last, so the comparison uses the previous
        /// ones.
        /// </summary>
        public void OnCheckingSettingsChanged(ICheckingSettings newRealSettings)
        {
            RunInWordThread(() =>
            {
                if (disposing || IsState(SpellcheckingModelState.Disposed)) return;

                var newPersonalizedSettings = userTypeSpecificCheckingSettings.PersonalizeSettings(newRealSettings);
                alerts.SetFilter(newPersonalizedSettings);
                checker.PlagiarismEnabled = newPersonalizedSettings.IsPlagiarismEnabled();

                if (newPersonalizedSettings.IsPlagiarismEnabled() && !checkingSettings.IsPlagiarismEnabled())
                {
                    if (units.PlagiarismTextDiff == null || units.GetFullText() != units.PlagiarismTextDiff.Text)
                    {
                        if (PlagiarismPercent.Value == 0)
                            plagiarismPercentSubject.Set(null);

                        if (!notSubmitting)
                        {
                            SetState(SpellcheckingModelState.Checking);
                            checker.ForcedPlagiarismSubmit();
                        }
                    }
                }

                checkingSettings = newPersonalizedSettings;
            });
        }

        #endregion

        #region IDocCheckerProcessing implementation

        private Task RunInWordThread(Action action)
        {
            return cooperativeScheduler.RunInWordThread(action);
        }

        private Task<T> RunInWordThread<T>(Func<T> f)
        {
            return cooperativeScheduler.RunInWordThread(f);
        }

        /// <summary>
        /// Advances unit sync within the budget and calls f only if sync has finished; otherwise
        /// defaultValue, the caller's Fail result, is returned without calling f.
        /// </summary>
        private T RunWithUnitSync<T>(Func<T> f, T defaultValue)
        {
            Log.Debug("RunWithUnitSync before action");

            ProcessUnitSync();

            var res = unitsSync.ProcessingFinished;
            Log.Debug($"RunWithUnitSync finished: {res}");
            if (!res) 
            {
                Log.Warn("RunWithUnitSync is not finished before action: " + typeof(T).Name);
            }

            return !res ? defaultValue : f();
        }

        #endregion

        #region IDocumentProcessor implementation

        /// <summary>
        /// Negative counts scroll down and positive counts scroll up: -3 gives SmallScroll(3, 0)
        /// and 5 gives SmallScroll(0, 5). Any failure, including having no active window, is only
        /// logged.
        /// </summary>
        public void ScrollDocumentView(int lines)
        {
            int scrollDown = lines < 0 ? -lines : 0;
            int scrollUp = lines > 0 ? lines : 0;

            try
            {
                GetActiveWindow().SmallScroll(scrollDown, scrollUp);
            }
            catch (Exception e)
            {
                Log.DebugException("No scroll", e);
            }
        }

        /// <summary>
        /// Before the checker subscriptions are made, each access returns a new property holding
        /// None.
        /// </summary>
        public IObservableProperty<Option<int>> DocumentLength
            => documentLengthProp ?? new ObservableProperty<Option<int>>(None);

        public IObservableProperty<Option<int>> TextLength
            => textLengthProp ?? new ObservableProperty<Option<int>>(None);

        /// <summary>
        /// A trimmed document length of 0 or 1 counts as empty.
        /// </summary>
        public bool DocumentIsEmpty => DocumentLength.Value <= 1;

        public IObservableProperty<int?> PlagiarismPercent
            => plagiarismPercentSubject;

        public IObservableProperty<Option<int>> CheckingScore => checker.CheckingScore;
        public IObservableProperty<Option<OutcomeScores>> OutcomeScores => checker.OutcomeScores;

        /// <summary>
        /// False whenever reading the document's flag throws, for instance after doc is cleared in
        /// Dispose.
        /// </summary>
        public bool TrackRevisions
        {
            get
            {
                try
                {
                    return doc.TrackRevisions;
                }
                catch
                {
                    return false;
                }
            }
        }

        private static readonly ILoggerEx Log = GetLogger<DocChecker>();

        /// <summary>
        /// Posts the work as main-thread work with normal priority on the same scheduler that runs
        /// MainThreadWork.
        /// </summary>
        public Task ScheduleMainThreadWork(Action work)
            => cooperativeScheduler.PostAction(work, ScheduleMode.MainThread, SchedulePriority.Normal);
        #endregion
    }
}
